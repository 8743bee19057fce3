using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level controller, reached through the static instance: ends the level once with a win or a loss,
/// saves what the menu reads next, and holds the shared look-at points, sounds and effects.
/// </summary>
public class oyunkontrol : MonoBehaviour
{
    public static oyunkontrol instance;
    const string menuSahnesi = "Menu";

    [HideInInspector]
    public bool Oyunaktif;
    [HideInInspector]
    public bool ilkOlu;
    [HideInInspector]
    public bool broken;
    [HideInInspector]
    public Vector3 lookPos;
    public Vector3 playerLookPosition;
    public Vector3 dielookpos;

    [Space]
    [HeaderAttribute("EKRANLAR")]
    public GameObject kazanmaEkrani;
    public GameObject kaybetmeEkrani;
    public GameObject kirikCam;
    public GameObject headShot;

    [Space]
    public GameObject[] arabalar;
    public GameObject patlama;
    public AudioClip tabancases;
    private AudioSource ses;

    void Awake()
    {
        // Set in Awake so that BolumAyarlari.Start and bulletkontrol.Start find it.
        instance = this;
        Oyunaktif = true;
    }

    void Start()
    {
        ses = GetComponent<AudioSource>();
        kazanmaEkrani.SetActive(false);
        kaybetmeEkrani.SetActive(false);
        kirikCam.SetActive(false);
        headShot.SetActive(false);
    }

    public void BolumSonu(bool kazandi)
    {
        // Only the first end counts; later wins and losses change nothing.
        if (!Oyunaktif)
        {
            return;
        }
        Oyunaktif = false;
        if (kazandi)
        {
            PlayerPrefs.SetInt("level", PlayerPrefs.GetInt("level") + 1);
            PlayerPrefs.SetInt("dusmanyok", 0);
            PlayerPrefs.SetInt("canart", PlayerPrefs.GetInt("canart") + 1);
            kazanmaEkrani.SetActive(true);
            print("Bolum kazanildi");
        }
        else
        {
            kaybetmeEkrani.SetActive(true);
            kirikCam.SetActive(broken);
            print("Bolum kaybedildi");
        }
    }

    public void MenuyeDon___BUTON()
    {
        SceneManager.LoadScene(menuSahnesi);
    }

    public void ArabalarKapansin()
    {
        foreach (GameObject araba in arabalar)
        {
            araba.SetActive(false);
        }
    }

    public void tabancaSesi()
    {
        ses.PlayOneShot(tabancases);
    }

    public void PatlamaYap(Vector3 pos)
    {
        Instantiate(patlama, pos, Quaternion.identity);
    }

    public void HeadShotVurdu()
    {
        headShot.SetActive(true);
    }
}
