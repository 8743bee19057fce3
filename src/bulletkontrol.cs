/*
 * Controls one level character. At Start it turns inspector flags into animator parameters, layer
 * weights and NavMeshAgent speeds, then sends walkers along their waypoints. Update watches the
 * agent's remaining distance and handles two one-time events: reaching the first stop, which
 * targets report to the level settings so the waiting phase can begin, and reaching an escape or
 * return point, which can lose the level. OnHit applies damage from the bullet system, and any hit
 * on a live character asks the level settings to start fleeing. That order comes back through
 * kosmayabasla, and the walk-back order comes back through geridonmeyeBasla. Head direction is set
 * in each IK pass from look positions shared through the game controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class bulletkontrol : AS_BulletHiter
{
    public enum StartMode {
        /// <summary>
        /// Stays put after the waiting phase. Its walk-back order changes no movement but still
        /// arms the arrival check.
        /// </summary>
        BeklemedenSonraDurmayaDevamEt,
        /// <summary>
        /// Walks back to its escape point after waiting. For a target, arriving there loses the
        /// level.
        /// </summary>
        BeklemedenSonraYuruyerekGeriDon
    };
    public StartMode startmod;
    public bool hedef;
    public bool etkilesimliKarakter;
    public bool walk;
    public bool Run;
    [HeaderAttribute("WALK,RUN AKTiF iSE EN AZ 2 WAYPOiNT GiR")]
    public Transform[] points;
    /// <summary>
    /// Index of the current waypoint. It starts at 0, and GotoNextPoint moves it on before use, so
    /// the first destination is points[1].
    /// </summary>
    private int destPoint=0;
    public GameObject kan;
    private Animator anim;
    /// <summary>
    /// Health lost per body hit. A head hit costs twice this.
    /// </summary>
    private float aktifdamage;
    public float can;
    public float kosmayabaslamakicinbeklenenzaman;
    public int hedeflistno;
    /// <summary>
    /// Cleared on death. The delayed actions, Update and IK all branch on it.
    /// </summary>
    bool canli;
    private float kosmahizi;
    public GameObject BloodShadow;
    public GameObject kanyayilma;
    public Transform ShadowTransform;
    GameObject kanGolgesi;
    public Vector3 lookPos;
    public Vector3 dielookpos;
    public Transform startLookPos;
    yuru yuruM;
    private NavMeshAgent nav;
    /// <summary>
    /// Set by the walk-back order, so Update checks arrival at the escape point even when no one is
    /// fleeing.
    /// </summary>
    bool adamfailicinhazir;
    public enum yurut
    {
       
        TelefonElindeYurusun,
        NormalYurusun
    }

    public yurut Yurumesekli=yurut.NormalYurusun;

    [Space]
    [HeaderAttribute("Rehine Ayarları")]
    public bool rehinAlan;
    [Space]
    [HeaderAttribute("Rehine Ayarları")]
    public bool rehine;
    /// <summary>
    /// Set once arrival at the escape or return point has been handled. After that, Update skips
    /// all arrival checks.
    /// </summary>
    bool karakterinisibitti;

    [Space]
    [HeaderAttribute("Animasyon Mask Ayari")]
    public ArmMask animmask;

    [Space]
    [HeaderAttribute("ATEŞ EDiLDiKTEN SONRA KAÇMA")]
    public bool Kacmasin;
    public bool BosDuruyor;
    public bool Saskin;
    /// <summary>
    /// Look-at weight for the IK head turn. A value of 0 turns it off.
    /// </summary>
    private float bakamdegeri=.5f;

    [Space]
    [HeaderAttribute("Bu karakter snipersa")]
    public bool Sniper;
    [Space]
    [HeaderAttribute("Rifle silah kullanıyorsa")]
    public bool Rifle;


    [Space]
    [HeaderAttribute("DUSMANLAR ATES EDECEKSE****")]
    public bool karsiAtes;
    public float DamageMult = 1;
    public ParticleSystem muzzle;
    oyunkontrol oyunCont;

    BolumAyarlari bolumCont;



    [Space]
    [HeaderAttribute("CANLI BOMBA ISE***")]
    public bool CanliBomba;

    [Space]
    [HeaderAttribute("Catisma ile basliyorsa(muzzle atmayı unutma)")]
    public bool Catis;

    /// <summary>
    /// Set once the first-stop arrival has been handled.
    /// </summary>
    bool ilkgorusme;

    [Space]
    [HeaderAttribute("OTUR VE ETRAFıNA BAK")]
    public bool OturBakin;

    [Space]
    [HeaderAttribute("HEKiKOPTER PiLOTU")]
    public bool PilotOtur;

    [Space]
    [HeaderAttribute(" BU KARAKTERiN NAVMESH KAPANACAK")]
    public bool navmeshKapat;
    [Space]
    [HeaderAttribute(" BU KARAKTERiN look posunu kapat")]
    public bool lookkapa;

    void Start()
    {
       
        oyunCont = oyunkontrol.instance;

        bolumCont = BolumAyarlari.instance;

        if (hedef)
        {
            // Targets take health and per-hit damage from saved values. Others get fixed values,
            // though any hit on them kills at once.
            can = PlayerPrefs.GetFloat("dusmancan");
            aktifdamage = PlayerPrefs.GetFloat("aktifdamage");

        }
        else
        {
            can = 1;
            aktifdamage = 2;
        }


        adamfailicinhazir = false;
        // nav is fetched only here, when navmeshKapat is off, and every later use of nav is
        // guarded by the same flag.
        if (!navmeshKapat)
        {
            nav = GetComponent<NavMeshAgent>();
        }
        yuruM = GetComponent<yuru>();
        canli = true;
        anim = GetComponent<Animator>();
        if (PilotOtur)
        {
            anim.SetBool("PilotOtur",true);
        }
        if (OturBakin)
        {
            anim.SetBool("OturBakin", true);
        }


        if (walk)
        {
            switch (Yurumesekli)
            {
                case yurut.NormalYurusun:
                    {
                        anim.SetBool("Walk", true);
                        if (!navmeshKapat)
                        {
                            nav.speed = bolumCont.walkSpeed;
                        }
                            
                        break;
                    }               
                case yurut.TelefonElindeYurusun:
                    {
                        anim.SetBool("WalkTelefon", true);
                        if (!navmeshKapat)
                        {
                            nav.speed = bolumCont.walkSpeed;
                        }

                        break;
                    }
            }
          
        }
        if (Run)
        {
           
            anim.SetBool("Run", true);


            if (!navmeshKapat)
            {
                // Runs after the walk block, so a character with both walk and Run set moves at
                // runSpeed.
                nav.speed = bolumCont.runSpeed;
            }
        }

        if (rehinAlan)
        {
          
            anim.SetBool("RehinAlan", true);

         
        }
        if (rehine)
        {
            anim.SetBool("Rehine", true);
        }

        if (Catis)
        {
            anim.SetBool("Catisma", true);
            // Fires every 1 to 3 whole seconds, because integer Random.Range excludes 4. The head
            // turn stays off for these characters.
            Invoke("catismaBaslasin",Random.Range(1,4));
            bakamdegeri = 0;
        }


        if (!navmeshKapat)
        {
            // Without braking, the agent keeps full speed into each waypoint instead of slowing
            // down as it nears it.
            nav.autoBraking = false;
        }

        // Only walkers get a first destination here.
        if (walk)
        {
            GotoNextPoint();
        }



        // The mask choice only raises one layer and never lowers the other, so that layer keeps
        // whatever weight the animator controller gives it.
        switch (animmask)
        {
            case ArmMask.MaskYok:
                {
                    anim.SetLayerWeight(2, 0);
                    anim.SetLayerWeight(1, 0);
                    break;
                }    
            case ArmMask.SagEl:
                {
                    anim.SetLayerWeight(2, 1);
                    break;
                }    
            case ArmMask.SolEl:
                {
                    anim.SetLayerWeight(1, 1);
                    break;
                }              
            default:
                break;
        }

        if (Sniper)
        {
            anim.SetBool("Sniper", true);
        }
        if (Rifle)
        {
            anim.SetBool("Rifle", true);
        }
    }

    void catismaBaslasin()
    {
        // Rescheduled only while all three conditions hold, so the volley stops for good once any
        // of them fails.
        if (canli && oyunCont.Oyunaktif && bolumCont.DusmanSayisi>1)
        {
            // Stopping first restarts the muzzle flash even if the previous one is still playing.
            muzzle.Stop();
            oyunCont.tabancaSesi();

            muzzle.Play();
            Invoke("catismaBaslasin", Random.Range(1, 4));

        }



    }



    void GotoNextPoint()
    {
        // With no waypoints the call does nothing.
        if (points.Length == 0)
            return;
        
        // At the last waypoint the agent's speed drops to 0 and the walk and run animations stop,
        // while the destination stays on that point. Example: with 3 points the path goes to
        // points[1], then points[2], and the next arrival there stops the character. With a single
        // point it stops at once, with points[0] as its destination.
        if (destPoint < points.Length-1)
        {
            destPoint += 1;
        }
        else
        {
            if (!navmeshKapat)
            {
                nav.speed = 0;
            }

            switch (Yurumesekli)
            {
                case yurut.NormalYurusun:
                    {
                        anim.SetBool("Walk", false);
                        break;
                    }
                case yurut.TelefonElindeYurusun:
                    {
                        anim.SetBool("WalkTelefon", false);
                        break;
                    }
            }


          
          
                 if (Run)
                 {
                
                 anim.SetBool("Run", false);
                 }
           
      
        }
        if (!navmeshKapat)
        {
            nav.destination = points[destPoint].position;

        }

        // Faces the new destination at once instead of waiting for the agent to turn.
        transform.LookAt(points[destPoint].position);
    }

    void Update()
    {
        if (!navmeshKapat){ 
            // Patrol advance runs only while moving and before any flee order, with 0.2 as the
            // arrival radius.
            if (nav.speed > 0 && !bolumCont.kac)
            {
                // While a path is still being computed, remainingDistance is not yet valid for the
                // new destination.
                if (!nav.pathPending)
                {

                    if (nav.remainingDistance < .2f)
                    {
                        GotoNextPoint();
                    }
                }
            }
        }
        if (!karakterinisibitti){

            if (canli == true){

                // Once fleeing has begun or a walk-back order has come, arrival within the wider
                // 0.5 radius is handled once.
                if (bolumCont.kac || adamfailicinhazir)
                {

                    if (!navmeshKapat)
                    {
                        if (!nav.pathPending)
                        {

                            if (nav.remainingDistance < .5f)
                            {
                                if (hedef)
                                {
                                    switch (startmod)
                                    {
                                        case StartMode.BeklemedenSonraDurmayaDevamEt:
                                            {
                                                break;
                                            }

                                        // A target that walks back and arrives loses the level. A
                                        // live bomb instead explodes after 2 s, unless it is dead
                                        // or a shot is in flight by then.
                                        case StartMode.BeklemedenSonraYuruyerekGeriDon:
                                            {
                                                nav.speed = 0;
                                                anim.SetBool("Run", false);
                                                anim.SetBool("Walk", false);
                                                if (CanliBomba)
                                                {

                                                    Invoke("CanliBombaPatlasin", 2);

                                                }
                                                else
                                                {
                                                    print("buradan faile girdi"+gameObject.name);
                                                    oyunCont.BolumSonu(false);
                                                }
                                                break;
                                            }

                                        default:
                                            break;
                                    }


                                    // A running target that reaches its point also loses the
                                    // level, whatever its startmod.
                                    if (Run)
                                    {
                                        anim.SetBool("Run", false);
                                        oyunCont.BolumSonu(false);
                                        print("koşarken kaçış noktasına geldi ve faile girdi");
                                    }
                                }
                                else
                                {

                                    // Non-targets just stop on arrival.
                                    nav.speed = 0;
                                    switch (Yurumesekli)
                                    {
                                        case yurut.NormalYurusun:
                                            {
                                                anim.SetBool("Walk", false);
                                                break;
                                            }
                                        case yurut.TelefonElindeYurusun:
                                            {
                                                anim.SetBool("WalkTelefon", false);
                                                break;
                                            }
                                    }
                                    anim.SetBool("Run", false);
                                }

                                karakterinisibitti = true;
                            }
                        }
                    }
                }

                else if (!ilkgorusme && !navmeshKapat)
                {
                    // Otherwise this handles the first arrival at the end of the patrol path, and
                    // only once, because ilkgorusme is set afterwards.
                    if (!nav.pathPending)
                    {

                        if (nav.remainingDistance < .2f)
                        {
                            if (hedef)
                            {

                                nav.speed = 0;
                                anim.SetBool("Run", false);
                                


                                switch (Yurumesekli)
                                {
                                    case yurut.NormalYurusun:
                                        {
                                            anim.SetBool("Walk", false);
                                            break;
                                        }
                                    case yurut.TelefonElindeYurusun:
                                        {
                                            anim.SetBool("WalkTelefon", false);
                                            break;
                                        }
                                }
                                // Each target adds itself once, and the arrival that makes the
                                // count equal DusmanSayisi starts the waiting phase. Example: with
                                // DusmanSayisi 2, the second arrival brings the count to 2 and
                                // calls AdamlarbeklemeyeBaslasin. Because DusmanSayisi drops with
                                // each kill, a kill before the arrivals lowers the number needed.
                                bolumCont.bekleyenadamsayisi++;
                                if (bolumCont.bekleyenadamsayisi == bolumCont.DusmanSayisi)
                                {
                                    bolumCont.AdamlarbeklemeyeBaslasin();
                                }
                            }
                            else
                            {
                                nav.speed = 0;
                                anim.SetBool("Run", false);
                                switch (Yurumesekli)
                                {
                                    case yurut.NormalYurusun:
                                        {
                                            anim.SetBool("Walk", false);
                                            break;
                                        }
                                    case yurut.TelefonElindeYurusun:
                                        {
                                            anim.SetBool("WalkTelefon", false);
                                            break;
                                        }
                                }
                            }
                            ilkgorusme = true;
                           
                        }
                    }
                }
            }
        }
    }

    void CanliBombaPatlasin()
    {
        // Does nothing if the bomb was killed or a shot is still in flight when the 2 s pass.
        if (canli && !bolumCont.mermiYolda)
        {
            oyunCont.PatlamaYap(transform.position);
            oyunCont.BolumSonu(false);
            Destroy(gameObject);
            print("Canlı bomba patlayarak faile girdi");
        }
    }

    public override void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
        // Resets playback to normal speed whatever it was before the hit.
        anim.speed = 1;
        if (canli == true)
        {
            if (hedef == true)
            {
                // Hits after health reaches 0 are ignored.
                if (can > 0)
                {
                    // Example with can 3 and aktifdamage 2: a head hit leaves -1, which is clamped
                    // to 0 and kills, while a body hit leaves 1 and the target lives.
                    if (bullet.head)
                    {
                        can = can - (aktifdamage * 2);

                        oyunCont.HeadShotVurdu();
                        
                    }
                    else
                    {
                        can = can - aktifdamage;

                    }
                    if (can <= 0)
                    {
                        can = 0;

                        canli = false;
                        oldur1();
                        bolumCont.DusmanOldu();
                        oyunCont.ilkOlu = true;
                        Instantiate(kan, hit.point, Quaternion.identity);
                        // The blood shadow is parented under ShadowTransform and its rotation is
                        // then reset to identity, so only the hit point is kept from the spawn.
                        GameObject gk = Instantiate(BloodShadow, hit.point, Quaternion.FromToRotation(-Vector3.forward, hit.normal));
                        gk.transform.parent = ShadowTransform;
                        gk.transform.rotation = Quaternion.identity;
                        kanGolgesi = gk;
                        // Shared look target. Once ilkOlu is set, other live characters without
                        // counter-fire turn their heads here.
                        oyunCont.lookPos = transform.position;
                        Invoke("kanyay", 2f);

                    }

                }
            }
            else
            {
                // A hit on anyone who is not a target kills them in one shot and loses the level.
                canli = false;
                oldur1();
                oyunCont.ilkOlu = true;
                Instantiate(kan, hit.point, Quaternion.identity);
                GameObject gk = Instantiate(BloodShadow, hit.point, Quaternion.FromToRotation(-Vector3.forward, hit.normal));
                gk.transform.parent = ShadowTransform;
                gk.transform.rotation = Quaternion.identity;
                kanGolgesi = gk;
                oyunCont.lookPos = transform.position;
                Invoke("kanyay", 2f);
                oyunCont.BolumSonu(false);
                print("hedef olmayan birini vurdu ve faile girdi");
            }
            // Any hit on a live character, fatal or not, asks the level settings to start fleeing.
            // The kac guard there makes later calls do nothing.
            bolumCont.KacmaBaslasin();
        }

    }

    public void oldur1()
    {
         // Does not clear canli. OnHit clears it itself before calling this.
         if (!navmeshKapat)
        {
            nav.speed = 0;  
        }
        
        // Integer Random.Range excludes the upper bound, so Die is 1 or 2.
        anim.SetInteger("Die", Random.Range(1, 3));
        // With the capsule off, later raycasts no longer hit this body.
        GetComponent<CapsuleCollider>().enabled = false;

    }

    void kanyay()
    {

        Instantiate(kanyayilma, transform.position, kanyayilma.transform.rotation);
        
    }

    public void manuelKanyay()
    {

        // Spawns the blood at a fixed height of 1 instead of the character's own height.
        Vector3 vct = new Vector3(transform.position.x, 1, transform.position.z);
        Instantiate(kanyayilma, vct, kanyayilma.transform.rotation);

    }


    void OnAnimatorIK()
    {

        if (canli)
        {
            // Until the first death everyone looks at startLookPos. Afterwards they look at the
            // player if they fire back, or otherwise at the last body, unless lookkapa keeps them
            // on startLookPos.
            if (oyunCont.ilkOlu)
            {
                if (!lookkapa)
                {
                    if(karsiAtes)
                    {
                        lookPos = oyunCont.playerLookPosition;

                    }
                    else
                    {
                        lookPos = oyunCont.lookPos;

                    }
                    // Surprised characters stop turning their heads once someone has died, since
                    // the weight becomes 0.
                    if (Saskin)
                    {
                        bakamdegeri = 0;
                    }
                    
                }
                else
                {
                    lookPos = startLookPos.position;
                }
                

            }
            else
            {
     
                lookPos = startLookPos.position;
            }

            anim.SetLookAtPosition(lookPos);

            anim.SetLookAtWeight(bakamdegeri);
        }
        else
        {
            // Dead characters look at the controller's death look position with the same weight.
            dielookpos = oyunCont.dielookpos;
            anim.SetLookAtPosition(dielookpos);

            anim.SetLookAtWeight(bakamdegeri);
        }
        
    }

    public void kosmayabasla (Transform wh, float hizspeed)    
    {
        // Characters marked Kacmasin never flee. They stand still and either look surprised or
        // face the player. Unless BosDuruyor is set, the level is lost after 6 s if the character
        // is still alive and no shot is in flight by then.
        if (!Kacmasin)
        {
            if (canli == true)
            {


             
                   
                    kosmahizi = hizspeed;
                    transform.LookAt(wh.position);
                if (!navmeshKapat)
                {
                    nav.destination = wh.position;
                }
                
                    anim.SetBool("Run", true);
                    // The run animation starts at once, but the agent only gets its speed after
                    // kosmayabaslamakicinbeklenenzaman, and only if it is still alive.
                    Invoke("beklemedenSonraKos", kosmayabaslamakicinbeklenenzaman);
               
            }
            else
            {
                if (!navmeshKapat)
                {
                    // A dead character only has its agent halted.
                    nav.speed = 0;

                }
            }
        }

        else
        {
            if (!navmeshKapat)
            {
                // Standing still works by giving the escape point as destination with speed 0.
                nav.destination = wh.position;
                nav.speed = 0;
            }
            

            if (Saskin)
            {
             
            
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
               anim.SetBool("Sasirmak",true);

            }
            else
            {

                // Snipers neither turn to the player nor start counter-fire or the 6 s loss timer.
                if (!Sniper)
                {
                    transform.LookAt(oyunCont.playerLookPosition);




                    if (karsiAtes)
                    {
                        StartCoroutine(karsiAtesBaslasin());


                    }
                    if (!BosDuruyor)
                    {

                        Invoke("playeriOldur", 6);
                    }
                }

            }
           
        }
    }

    IEnumerator karsiAtesBaslasin()
    {
        // Fires every 0.2 s, about five shots a second, by starting a fresh copy of itself after
        // each wait. The chain ends when the character dies, when a shot is in flight, or when
        // playeriOldur calls StopAllCoroutines.
        if (canli && !bolumCont.mermiYolda)
        {
            muzzle.Stop();
            muzzle.Play();

            oyunCont.tabancaSesi();
            yield return new WaitForSeconds(.2f);
            StartCoroutine(karsiAtesBaslasin());
         


        }
    }

    void playeriOldur()
    {
        if (canli && !bolumCont.mermiYolda)
        {
            // Ends the counter-fire chain before the level ends. broken is set only for characters
            // that fire back.
            StopAllCoroutines();
            if (karsiAtes)
            {
                oyunCont.broken = true;
            }
            
            oyunCont.BolumSonu(false);
            print("zamanlı oyundu ve zaman bitti faile girdi");
        }
    }

    void beklemedenSonraKos ()
    {
        // Skipped if the character died during the delay, so a body never starts moving.
        if (!navmeshKapat && canli)
        {
            nav.speed = kosmahizi;
        }
        
    }


    public void geridonmeyeBasla (Transform wh, float hizspeed)
    {

        // Both modes arm the arrival check through adamfailicinhazir at the end, even the one that
        // does not move.
        switch (startmod)
        {
            case StartMode.BeklemedenSonraDurmayaDevamEt:
                {
                    break;
                }
           
            case StartMode.BeklemedenSonraYuruyerekGeriDon:

                {
                    if (canli == true)
                    {
                       
                        
                        
                        // Running characters return at the level's runSpeed and ignore hizspeed.
                        // Walkers use hizspeed and their walk animation.
                        if (Run)
                        {
                            transform.LookAt(wh.position);
                            if (!navmeshKapat)
                            {
                                nav.destination = wh.position;
                                nav.speed = bolumCont.runSpeed;
                                anim.SetBool("Run", true);
                            }
                           
                        }
                        else
                        {
                            transform.LookAt(wh.position);
                            if (!navmeshKapat)
                            {
                                nav.destination = wh.position;
                                nav.speed = hizspeed;
                            }
                                
                            switch (Yurumesekli)
                            {
                                case yurut.NormalYurusun:
                                    {
                                        anim.SetBool("Walk", true);
                                        break;
                                    }
                                case yurut.TelefonElindeYurusun:
                                    {
                                        anim.SetBool("WalkTelefon", true);
                                        break;
                                    }
                            }
                        }

                    }
                    else
                    {
                        // A dead character is only halted.
                        if (!navmeshKapat)
                        {
                            nav.speed = 0;

                        }
                       
                    }
                    break;

                }

            default:
                break;
        }
        adamfailicinhazir = true;
    }
    /// <summary>
    /// Chooses which animator layer weights Start sets.
    /// </summary>
    public enum ArmMask
    {
        MaskYok,
        SolEl,
        SagEl
    }

}
