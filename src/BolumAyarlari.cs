/*
 * Holds one level's settings and runs its shared flow: each character script reads the static
 * instance, reports arrivals and deaths back to it, and gets flee or walk-back orders from it.
 * Start pairs each character with the escape waypoint of the same index and arms the optional
 * hostage, car and timed-loss triggers. The kac, geridonus and mermiYolda flags are shared with
 * the characters and decide which later orders still take effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BolumAyarlari : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is ready before any character's Start reads it.
    /// </summary>
    public static BolumAyarlari instance;
    [HeaderAttribute("BÖLÜM AYARLARI")]
    [Space]
    [Range(1, 20)]
    public int DusmanSayisi = 1;
    [Space]
    [Range(.9f, 5)]
    public float runSpeed = 1.2f;
    [Space]
    [Range(.5f, 1)]
    public float walkSpeed = .7f;
    [Space]
    [Range(0, 20)]
    public float BeklemeSuresi = 5;
    [HideInInspector]
    public bool kac;
    [HideInInspector]
    public bool geridonus;
    [HideInInspector]
    public bool mermiYolda;
    [Space]
    [Space]
    public GameObject[] karakterler;
    /// <summary>
    /// Indexed in step with karakterler, so it needs at least as many entries as there are
    /// characters.
    /// </summary>
    public Transform[] KacisWaypointMover;
    
    [Space]
    [HeaderAttribute("HEDEFİN RESMİ  142*92")]
    [Space]
    public Sprite HedefResim;
    [Space]
    public string HedefAciklama;
    [Space]
    public AudioClip aciklamasesi;

    [Space]
    [HeaderAttribute("EŞYA DEĞİŞTİRME AYARLARI  ****")]
    public bool EsyaDegirtir;
    [Space]
    public GameObject DegisecekEsya;
    public Transform yeniParent;
    [Range(1,8)]
    [Space]
    public float degistirmezamani=2;

    [Space]
    public List<GameObject> hedefler = new List<GameObject>();
    [HideInInspector]
    public int bekleyenadamsayisi;

    [Space]
    [Header("OYUNDA REHiNE VARSA ****")]
    public bool RehineKurtarma;
    [Space]
    [HeaderAttribute("ARABALARI KAPAT****")]
    public bool arabalarKapansın;

    [Space]
    [HeaderAttribute("Zamanlı olum için 0dan buyukse çalışır****")]
    public int GerekenSure;

    [Space]
    [HeaderAttribute("Çatışma ile başlar ve kimse kaçmaz zamanli oyun****")]
    public bool CatismaVar;

    [Space]
    [HeaderAttribute("HELiKOPTER ANiMATOR DURDURMA****")]
    public Animator HeliAnim;

    private void Awake()
    {
        instance = this;
        bekleyenadamsayisi = 0;
    }

    void Start()
    {
        mermiYolda = false;
        // Rebuilt so that entry i always belongs to character i. Targets add themselves and are
        // told their index, and others get a placeholder object. Example: characters [target,
        // bystander, target] give indices 0 and 2, with a placeholder at 1.
        hedefler.Clear();
        for (int hedefno = 0; hedefno < karakterler.Length; hedefno++)
        {
            if (karakterler[hedefno].GetComponent<bulletkontrol>().hedef)
            {
                karakterler[hedefno].GetComponent<bulletkontrol>().hedeflistno = hedefno;
                
                hedefler.Add(karakterler[hedefno]);
                
               
            }
            else
            {
                hedefler.Add(Instantiate(new GameObject("dd"+hedefno)));
            }
        }
      
      
        if (RehineKurtarma)
        {
          
                // In hostage levels the flee order fires by itself after BeklemeSuresi seconds,
                // even if no shot was fired.
                Invoke("KacmaBaslasin", BeklemeSuresi);
            
        }

        if (arabalarKapansın)
        {
            oyunkontrol.instance.ArabalarKapansin();
        }
        // Timed loss after GerekenSure seconds. A value of 0 or less turns it off.
        if (GerekenSure>0)
        {
            Invoke("zamanliOlum", GerekenSure);
        }

    }

    void zamanliOlum()
    {
        // Skipped when a shot is still in flight or the game is no longer active.
        if (!mermiYolda && oyunkontrol.instance.Oyunaktif)
        {
            oyunkontrol.instance.BolumSonu(false);
            print("Zamanli olum zamanın bitti ve faile girdi");
        }

    }

    public void KacmaBaslasin()
    {
        // Does nothing when CatismaVar is set. The kac guard makes each branch run at most once.
        if (!CatismaVar)
        {
            if (!RehineKurtarma)
            {
                if (!kac)
                {
                    kac = true;
                    for (int kacisno = 0; kacisno < karakterler.Length; kacisno++)
                    {

                        karakterler[kacisno].GetComponent<bulletkontrol>().kosmayabasla(KacisWaypointMover[kacisno], runSpeed);
                    }

                }
            }

            else if (!kac)
            {
                kac = true;

                for (int kacisno = 0; kacisno < karakterler.Length; kacisno++)
                {
                    // A hostage is executed while the game is still active, which also loses the
                    // level. Otherwise it flees like everyone else.
                    if (karakterler[kacisno].GetComponent<bulletkontrol>().rehine)
                    {
                        if (oyunkontrol.instance.Oyunaktif)
                        {
                            karakterler[kacisno].GetComponent<bulletkontrol>().oldur1();
                            karakterler[kacisno].GetComponent<bulletkontrol>().manuelKanyay();
                            oyunkontrol.instance.BolumSonu(false);
                            print("rehine vardı ve kurtarılamadı faile irdi");
                            oyunkontrol.instance.tabancaSesi();
                        }
                        else
                        {
                            karakterler[kacisno].GetComponent<bulletkontrol>().kosmayabasla(KacisWaypointMover[kacisno], runSpeed);
                        }
                    }
                    else
                    {
                        karakterler[kacisno].GetComponent<bulletkontrol>().kosmayabasla(KacisWaypointMover[kacisno], runSpeed);
                    }
                    
                    
                }

            }

        }
    }

    public void AdamlarbeklemeyeBaslasin()
    {
        // Called when the last needed target reaches its stop. The walk-back check fires after
        // BeklemeSuresi seconds, and the optional item swap fires after degistirmezamani.
        Invoke("AdamlarbeklemesiBitti", BeklemeSuresi);
        if (EsyaDegirtir)
        {

            Invoke("EsyaDegistirmeYeri", degistirmezamani);
        }
    }

    public void DusmanOldu()
    {
        DusmanSayisi--;
        // Only exactly zero wins. Example: DusmanSayisi 3 wins on the third kill, and a fourth
        // call makes it -1 and does not fire again.
        if (DusmanSayisi==0)
        {
            oyunkontrol.instance.BolumSonu(true);
        }

    }

    public void EsyaDegistirmeYeri()
    {
        // Moves the object under the new parent and snaps it to the parent's origin and rotation.
        DegisecekEsya.transform.parent = yeniParent;
        DegisecekEsya.transform.localPosition = Vector3.zero;
        DegisecekEsya.transform.localRotation = Quaternion.identity;
    }

    public void AdamlarbeklemesiBitti()
    {
        
        // Only interactive characters walk back, at walkSpeed.
        if (!mermiYolda  && !kac && !geridonus)
        {
            geridonus = true;
            for (int kacisno = 0; kacisno < karakterler.Length; kacisno++)
            {
                if (karakterler[kacisno].GetComponent<bulletkontrol>().etkilesimliKarakter)
                {
                    karakterler[kacisno].GetComponent<bulletkontrol>().geridonmeyeBasla(KacisWaypointMover[kacisno], walkSpeed);
                }
                
            }
        }
        
    }

}
