using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

#if UNITY_IOS
using UnityEngine.iOS;
#endif
public class MenuControl : MonoBehaviour {
	public static MenuControl instance;
	public GameObject mission;
	public GameObject store;
	public GameObject giris;
	public GameObject parauyari;
	public GameObject loading;
	public GameObject canyeterliobj, canyetersizobj;

	public GameObject market;

	public GameObject reklamaktif;
	public GameObject reklampasif;
	public GameObject reklamaktif2;

	//*****Sesler********
	private AudioSource ses;
	public AudioClip butonses;
	public AudioClip upgradeses;
	public AudioClip parayokses;

	public Sprite[] Dusmanlar;//*****Düsman Sprite'lari***
	public string[] GorevAdi;//Görev ismi ile isimlerinin ayni olmasi gerek

	public Image gorevresmi;
	public Text gorevtext;
	public Text paratext;
	public Text paratext2;
	public Text missionkac;
	public Text canyeterlimiText;
	public Text wideoodultext;
	int dusmankim;
	string gorevne;

	public GameObject[] silahAktif; //Asagidakilar Sirayla aktif silahin markali imleri
	public GameObject[] silahAl;
	public GameObject[] silahSec;
	public GameObject[] silahYukselt;
	public int[] silahFiyatlari;
	public Text[] silahfiyatText;
	public Text[] silahUpgradeText;
	public Text[] silahdamageText;

	public ScrollRect scr;
	int videoOdulparasi;
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
		loading.SetActive(false);
		ses = GetComponent<AudioSource>();
		market.SetActive(false);
		mission.SetActive(false);
		store.SetActive(false);
		giris.SetActive(true);
		parauyari.SetActive(false);
		print("startta canart"+PlayerPrefs.GetInt("canart"));
		if (PlayerPrefs.GetInt("canart") == 2)
		{
			PlayerPrefs.SetInt("canart", 0);
			PlayerPrefs.SetFloat("dusmancan", PlayerPrefs.GetFloat("dusmancan") + 1);
		}
		print("startta canart iften sonra" + PlayerPrefs.GetInt("canart"));
		if (PlayerPrefs.GetInt("basla") == 0)//*******OYUNU İLK AÇMA İÇİN GEREKLİ BAZI AYARLAR
		{
			PlayerPrefs.SetInt("basla", 1);
			PlayerPrefs.SetInt("level", 1);
			PlayerPrefs.SetInt("silah0", 1);//*****İLK ALINACAK SİLAH
			PlayerPrefs.SetFloat("dusmancan", 1);
			PlayerPrefs.SetFloat("aktifdamage", 1);
			PlayerPrefs.SetFloat("scr", 1);
			for (int i = 0; i < silahUpgradeText.Length; i++)
			{
				string st = i + "";
				string stlv = "lv" + st;
				string stgucu = st + "gucu";
				PlayerPrefs.SetInt(st, 200);//****KALKATUHA YUKSELTILECEK SİLAH UPGRADE ÜCRETLERI
				PlayerPrefs.SetInt(stlv, 1);//****KACINCI YUKSELTME
				PlayerPrefs.SetFloat(stgucu, 1);//****ETKİ GUCU(BASTA HEPSİ 1)
			}
		}

		if (PlayerPrefs.GetInt("dusmanyok") == 0)
		{
			PlayerPrefs.SetInt("dusmanyok", 1);
			if (PlayerPrefs.GetInt("dusmankim") < Dusmanlar.Length - 1)
			{
				PlayerPrefs.SetInt("dusmankim", PlayerPrefs.GetInt("dusmankim") + 1);
				print("dusmankim" + PlayerPrefs.GetInt("dusmankim"));
				PlayerPrefs.SetString("gorevne", GorevAdi[PlayerPrefs.GetInt("dusmankim")]);
			}
			else
			{

				PlayerPrefs.SetInt("dusmankim", 1);
				PlayerPrefs.SetString("gorevne", GorevAdi[PlayerPrefs.GetInt("dusmankim")]);
			}



			if (PlayerPrefs.GetFloat("yukseklik") == 0)
			{
				PlayerPrefs.SetFloat("yukseklik", 1);
			}
			else if (PlayerPrefs.GetFloat("yukseklik") < 7)
			{
				PlayerPrefs.SetFloat("yukseklik", PlayerPrefs.GetFloat("yukseklik") + 1);
			}
			else {
				PlayerPrefs.SetFloat("yukseklik", 1);
			}


		}



		videoOdulparasi = PlayerPrefs.GetInt("level") * 100 / 2;
		dusmankim = PlayerPrefs.GetInt("dusmankim");
		gorevne = PlayerPrefs.GetString("gorevne");
		gorevresmi.sprite = Dusmanlar[dusmankim];
		gorevtext.text = gorevne;
		
		SilahKontrol();
		ReklamKontrol();
	}
	public void ReklamKontrol()
	{
		if (PlayerPrefs.GetInt("noads") == 0)
		{
			reklamaktif.SetActive(true);
			reklampasif.SetActive(false);
			reklamaktif2.SetActive(true);
		}
		else
		{
			reklamaktif.SetActive(false);
			reklampasif.SetActive(true);
			reklamaktif2.SetActive(false);
		}
	}

	public void Silah___Secim___BUTONU(int silahno) // Silah Seçim Butonlarinin Özellikleri Tüm Butonlar Buraya Bagli
	{
		ses.PlayOneShot(butonses);
		PlayerPrefs.SetInt("aktifsilah", silahno);

		PlayerPrefs.SetFloat("scr", scr.verticalNormalizedPosition);
		SilahKontrol();


	}


	public void SilahKontrol()//****FIRLATACAK SİLAHIN GUCUNU ÇAGIRMAMIZ GEREKLI
	{
		int aktifsilah = PlayerPrefs.GetInt("aktifsilah");
		string stegucu = aktifsilah + "gucu";

		PlayerPrefs.SetFloat("aktifdamage", PlayerPrefs.GetFloat(stegucu) + aktifsilah);
		for (int i = 0; i < silahFiyatlari.Length; i++)// ******SİLAHLARIN FİYATLARINI  ALIR BURADA
		{
			if (silahfiyatText[i] != null)
			{

				silahfiyatText[i].text = "" + silahFiyatlari[i];
		        
			}
            string st = i + "";
			string stgucu = st + "gucu";
			silahUpgradeText[i].text ="" + PlayerPrefs.GetInt(st);
			float damage = (PlayerPrefs.GetFloat(stgucu) + i) * 10;
			silahdamageText[i].text = "DAMAGE :" +  damage;
		}


		string sti = "silah";
		paratext.text = "" + PlayerPrefs.GetInt("para");
		paratext2.text = "" + PlayerPrefs.GetInt("para");
		missionkac.text = "MISSION "+ PlayerPrefs.GetInt("level");
		wideoodultext.text = "Do you want to watch video for " + videoOdulparasi + " gold";
		for (int i = 0; i < silahSec.Length; i++)// Aktif ve pasif silah isaretleri
		{
			string st = i + "";
			string sti2 = sti + st;
			if (i == aktifsilah)
			{
				silahAktif[i].SetActive(true);
				silahAl[i].SetActive(false);
				silahSec[i].SetActive(false);
				silahYukselt[i].SetActive(true);
				
			}
			else
			{
				silahAktif[i].SetActive(false);
				if (PlayerPrefs.GetInt(sti2) == 0)
				{
					silahAl[i].SetActive(true);
					silahSec[i].SetActive(false);
					silahYukselt[i].SetActive(false);
				}
				else
				{
					silahAl[i].SetActive(false);
					silahSec[i].SetActive(true);
					silahYukselt[i].SetActive(true);

				}
			}

		}
	}
	public void MissionGir_____BUTON()// Missiona giriyor butonu
	{
	 loading.SetActive(true);
     SceneManager.LoadScene("Scene");
	}

	public void Mission___Buton() //Canavarlara karsi mada basma butonu
	{

		if (PlayerPrefs.GetFloat("aktifdamage") >= PlayerPrefs.GetFloat("dusmancan"))
		{
			canyeterliobj.SetActive(true);
			canyetersizobj.SetActive(false);
			canyeterlimiText.text = "Weapon damage power is enough";
		}
		else
		{
			canyeterliobj.SetActive(false);
			canyetersizobj.SetActive(true);
			canyeterlimiText.text = "Upgrade Required";
		}
		ses.PlayOneShot(butonses);
		store.SetActive(false);
		mission.SetActive(true);
		giris.SetActive(false);
		market.SetActive(false);
	}
	public void Mission___KAPAT___Buton() //Canavarlara karsi mada basma butonu ac kapat butonu
	{
		
		ses.PlayOneShot(butonses);
		mission.SetActive(false);
		store.SetActive(false);
		giris.SetActive(true);
	}
	public void Store___Buton()//Store Mada basma butonu
	{
		
		

		scr.verticalNormalizedPosition = PlayerPrefs.GetFloat("scr");
		print("scr"+ PlayerPrefs.GetFloat("scr"));
		ses.PlayOneShot(butonses);
		mission.SetActive(false);
		store.SetActive(true);
		giris.SetActive(false);
		market.SetActive(false);
	}
	public void Store___KAPAT___Buton()//Store u kapatma butonu
	{
		ses.PlayOneShot(butonses);
		mission.SetActive(false);
		store.SetActive(false);
		giris.SetActive(true);
		market.SetActive(false);
	}
	public void Market___BUTTON()//Markete basma butonu
	{
		ses.PlayOneShot(butonses);
		mission.SetActive(false);
		store.SetActive(false);
		giris.SetActive(false);
		parauyari.SetActive(false);
		market.SetActive(true);

	}
	public void Market___KAPAT___BUTTON()//Marketi kapatma butonu
	{
		ses.PlayOneShot(butonses);
		mission.SetActive(false);
		store.SetActive(false);
		giris.SetActive(true);
		market.SetActive(false);
	}
	public void ParaUyari___KAPAT___BUTON()//Para uyarisini kapatma butonu
	{
		ses.PlayOneShot(butonses);
		parauyari.SetActive(false);

	}
   

	public void Silah_Satin_Al_BUTON(int no)//Silahi satin alma ile ilgili butonlar
	{

		if (PlayerPrefs.GetInt("para") >= silahFiyatlari[no])
		{
			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") - silahFiyatlari[no]);
			string st = "silah";
			string steno = no + "";
			string sileno = st + steno;
			PlayerPrefs.SetInt(sileno, 1);

			PlayerPrefs.SetInt("aktifsilah", no);


			PlayerPrefs.SetFloat("scr", scr.verticalNormalizedPosition);
			SilahKontrol();
			ses.PlayOneShot(upgradeses);
		}
		else
		{

			ses.PlayOneShot(parayokses);
			parauyari.SetActive(true);

		}
	}

	public void silahUpgrade___BUTTON(int no)//Silahi yukseltme ile ilgili butonlar
	{

		string st = no + "";
		string stgucu = no + "gucu";
		string stpr = "lv" + st;
		int upgradePrice = PlayerPrefs.GetInt(st);

		if (PlayerPrefs.GetInt("para") >= upgradePrice)
		{

			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") - upgradePrice);
			PlayerPrefs.SetInt(stpr, PlayerPrefs.GetInt(stpr) +1);
			int level = PlayerPrefs.GetInt(stpr);
			int levelplus = level* 4*100;
			PlayerPrefs.SetInt(st,levelplus);
			PlayerPrefs.SetFloat(stgucu, PlayerPrefs.GetFloat(stgucu)+1);
			SilahKontrol();
			ses.PlayOneShot(upgradeses);
		}
		else
		{

			ses.PlayOneShot(parayokses);
			parauyari.SetActive(true);

		}
	}

	public void ShowRewardedVideo()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	public void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			Debug.Log("Video completed - Offer a reward to the player");
			PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") +videoOdulparasi);
			parauyari.SetActive(false);
			SilahKontrol();
		}
		else if (result == ShowResult.Skipped)
		{
			Debug.LogWarning("Video was skipped - Do NOT reward the player");

		}
		else if (result == ShowResult.Failed)
		{
			Debug.LogError("Video failed to show");
		}
	}

	public void SatinAlimKontrol()//Satin alimdan sonra para, silahlar ve reklam butonlari
	{
		SilahKontrol();
		ReklamKontrol();
	}

	public void RefillFulle()//Refill paketi: menunun yeni durumu
	{
		SatinAlimKontrol();
	}

	public void LogPurchasedEvent(int adet, string tur, string urun, string paraBirimi, double fiyat)
	{
		Debug.Log("Purchased: " + adet + " " + tur + " " + urun + " " + fiyat + " " + paraBirimi);
	}


}
