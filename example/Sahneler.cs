// Scene builders: what Unity's two saved scenes would hold, built from the game's own classes with
// blank art. The menu scene (MenuControl, IAPManager) and the level scene "Scene" (oyunkontrol,
// BolumAyarlari and its characters). The example and the tests use them.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Sahneler
{
    /// <summary>
    /// Index 0 is empty, so entries 1 to 4 hold mission names. Menu also names one sprite after
    /// each entry, so Dusmanlar[i] and GorevAdi[i] line up.
    /// </summary>
    public static readonly string[] Gorevler = { "", "Bank Robber", "Drug Boss", "Hitman", "Spy" };
    /// <summary>
    /// Its length, 4, sets how many rows Satir and Yazilar make. Every weapon list on the menu
    /// therefore has one entry per price.
    /// </summary>
    public static readonly int[] SilahFiyatlari = { 0, 1000, 2500, 5000 };

    /// <summary>Builds the scene that the game last asked SceneManager.LoadScene for.</summary>
    public static void Kur()
    {
        if (SceneManager.GetActiveScene().name == "Scene")
        {
            Seviye();
        }
        else
        {
            Menu();
        }
    }

    static GameObject Panel(string name) => new GameObject(name);

    /// <summary>
    /// AddComponent runs the component's Awake at once, before any field below is assigned. Only
    /// Start, in the next Engine.Run frame, sees the finished setup.
    /// </summary>
    static T Ui<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static GameObject[] Satir(string name) => Enumerable.Range(0, SilahFiyatlari.Length).Select(i => Panel(name + i)).ToArray();

    static Text[] Yazilar(string name) => Enumerable.Range(0, SilahFiyatlari.Length).Select(i => Ui<Text>(name + i)).ToArray();

    public static MenuControl Menu()
    {
        // MenuControl's Awake runs here, while every field it will use is still unset.
        var menu = new GameObject("MenuControl").AddComponent<MenuControl>();
        menu.gameObject.AddComponent<AudioSource>();
        menu.mission = Panel("mission");
        menu.store = Panel("store");
        menu.giris = Panel("giris");
        menu.parauyari = Panel("parauyari");
        menu.loading = Panel("loading");
        menu.canyeterliobj = Panel("canyeterli");
        menu.canyetersizobj = Panel("canyetersiz");
        menu.market = Panel("market");
        menu.reklamaktif = Panel("reklamaktif");
        menu.reklampasif = Panel("reklampasif");
        menu.reklamaktif2 = Panel("reklamaktif2");
        menu.Dusmanlar = Gorevler.Select(g => new Sprite { name = g }).ToArray();
        menu.GorevAdi = Gorevler;
        menu.gorevresmi = Ui<Image>("gorevresmi");
        menu.gorevtext = Ui<Text>("gorevtext");
        menu.paratext = Ui<Text>("paratext");
        menu.paratext2 = Ui<Text>("paratext2");
        menu.missionkac = Ui<Text>("missionkac");
        menu.canyeterlimiText = Ui<Text>("canyeterlimiText");
        menu.wideoodultext = Ui<Text>("wideoodultext");
        menu.silahAktif = Satir("silahAktif");
        menu.silahAl = Satir("silahAl");
        menu.silahSec = Satir("silahSec");
        menu.silahYukselt = Satir("silahYukselt");
        // The same array is assigned, not a copy, so a change made through menu.silahFiyatlari
        // also changes SilahFiyatlari for later builds.
        menu.silahFiyatlari = SilahFiyatlari;
        menu.silahfiyatText = Yazilar("silahfiyat");
        menu.silahUpgradeText = Yazilar("silahUpgrade");
        menu.silahdamageText = Yazilar("silahdamage");
        menu.scr = Ui<ScrollRect>("scr");
        // The IAPManager goes on its own object, after the menu, so its Awake runs once the menu
        // is already built.
        new GameObject("IAPManager").AddComponent<IAPManager>();
        return menu;
    }

    static Transform Nokta(string name, Vector3 yer)
    {
        var nokta = new GameObject(name).transform;
        nokta.position = yer;
        return nokta;
    }

    public static oyunkontrol Oyun()
    {
        var oyun = new GameObject("oyunkontrol").AddComponent<oyunkontrol>();
        // oyunkontrol reads this AudioSource in Start, not Awake, so adding it after the
        // controller still works.
        oyun.gameObject.AddComponent<AudioSource>();
        oyun.kazanmaEkrani = Panel("kazanma");
        oyun.kaybetmeEkrani = Panel("kaybetme");
        oyun.kirikCam = Panel("kirikCam");
        oyun.headShot = Panel("headShot");
        oyun.arabalar = new[] { Panel("araba") };
        oyun.patlama = Panel("patlama");
        // Lying on the -z side at (0, 10, -40), this point is where the hit normals in the example
        // point toward.
        oyun.playerLookPosition = new Vector3(0, 10, -40);
        return oyun;
    }

    /// <summary>A character at yer; given waypoints, it walks them from the first.</summary>
    public static bulletkontrol Karakter(string name, bool hedef, Vector3 yer, params Vector3[] yol)
    {
        var adam = new GameObject(name);
        adam.transform.position = yer;
        adam.AddComponent<Animator>();
        adam.AddComponent<NavMeshAgent>();
        adam.AddComponent<CapsuleCollider>();
        var kontrol = adam.AddComponent<bulletkontrol>();
        kontrol.hedef = hedef;
        kontrol.etkilesimliKarakter = true;
        // A character with no waypoints has walk false and stays where it was placed.
        kontrol.walk = yol.Length > 0;
        // Each waypoint becomes its own object, named after the character and its index, for
        // example "Hedef yol1".
        kontrol.points = yol.Select((p, i) => Nokta(name + " yol" + i, p)).ToArray();
        kontrol.kan = Panel("kan");
        kontrol.BloodShadow = Panel("BloodShadow");
        kontrol.kanyayilma = Panel("kanyayilma");
        kontrol.ShadowTransform = Nokta(name + " golge", yer);
        // The starting look target lies 1.6 m up and 5 m ahead in +z, roughly head height in front
        // of the character.
        kontrol.startLookPos = Nokta(name + " bakis", yer + new Vector3(0, 1.6f, 5));
        // Ui is reused only for its new-object-plus-component step; a ParticleSystem is not a UI
        // element.
        kontrol.muzzle = Ui<ParticleSystem>(name + " muzzle");
        return kontrol;
    }

    /// <summary>The level's settings, with an escape point 6 m behind where each character stands.</summary>
    public static BolumAyarlari Bolum(int dusmanSayisi, params bulletkontrol[] karakterler)
    {
        var bolum = new GameObject("BolumAyarlari").AddComponent<BolumAyarlari>();
        bolum.DusmanSayisi = dusmanSayisi;
        bolum.karakterler = karakterler.Select(k => k.gameObject).ToArray();
        // Index i belongs to karakterler[i]. For example, Yabanci at (-4, 0, 2) gets the escape
        // point (-4, 0, 8).
        bolum.KacisWaypointMover = karakterler.Select(k => Nokta(k.name + " kacis", k.transform.position + new Vector3(0, 0, 6))).ToArray();
        return bolum;
    }

    /// <summary>The level "Scene": a walking target, a bystander and a passenger by a car.</summary>
    public static BolumAyarlari Seviye()
    {
        // The controller is built first, so oyunkontrol.instance is set by its Awake before any
        // character exists.
        Oyun();
        // Hedef starts on its first waypoint (0, 0, 0), and its second waypoint lies 3 m along +x.
        var hedef = Karakter("Hedef", true, new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(3, 0, 0));
        hedef.startmod = bulletkontrol.StartMode.BeklemedenSonraYuruyerekGeriDon;
        var yabanci = Karakter("Yabanci", false, new Vector3(-4, 0, 2));
        var yolcu = Karakter("Yolcu", false, new Vector3(6, 0, 1));
        // Only Yolcu gets yuru; the example calls its Kos after the shot.
        yolcu.gameObject.AddComponent<yuru>();
        // One enemy is counted, matching the single character built with hedef true.
        return Bolum(1, hedef, yabanci, yolcu);
    }
}
