/*
 * Tests level play. Each test builds a game object, characters and a level with Sahneler, advances
 * time with Engine.Run or Sure, and then checks animator parameters, positions, PlayerPrefs and
 * whether the win or lose screen is active. The base SahneTesti constructor runs first: it loads
 * the "Test" scene and clears PlayerPrefs. This class's constructor then sets the enemy health and
 * weapon damage values, so they must be in place before any character is built. A test that needs
 * a one-shot kill lowers "dusmancan" to 1 before it calls Sahneler.Oyun.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

public class BolumTests : SahneTesti
{
    public BolumTests()
    {
        // PlayerPrefs was just emptied by the base constructor. With 3 and a damage of 1, a body
        // shot leaves 2 and a head shot after it reaches 0, as the Vurus test checks.
        PlayerPrefs.SetFloat("dusmancan", 3);
        PlayerPrefs.SetFloat("aktifdamage", 1);
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// Compares positions with a 0.01 tolerance, because MoveTowards steps leave small float error.
    /// The failure message shows both vectors.
    /// </summary>
    static void Yakin(Vector3 beklenen, Vector3 olan) => Assert.True(Vector3.Distance(beklenen, olan) < 0.01f, beklenen + " != " + olan);

    /// <summary>
    /// Calls OnHit directly with a hit placed at the character's own position and a normal facing
    /// -z, so no raycast or aiming is involved. The head flag marks the bullet as a head shot.
    /// </summary>
    static void Vur(bulletkontrol adam, bool head = false) =>
        adam.OnHit(new RaycastHit { point = adam.transform.position, normal = V(0, 0, -1) }, new AS_Bullet { head = head });

    static Animator Anim(bulletkontrol adam) => adam.GetComponent<Animator>();

    /// <summary>
    /// Reads the screens through oyunkontrol.instance, so it only works after Sahneler.Oyun has
    /// built the game scene.
    /// </summary>
    static bool Kazanildi => oyunkontrol.instance.kazanmaEkrani.activeSelf;

    static bool Kaybedildi => oyunkontrol.instance.kaybetmeEkrani.activeSelf;

    [Fact]
    public void BolumBasi_HedeflerKayittanAnimasyonlarArabalarVeSure()
    {
        // A single Engine.Run step is enough for the start-of-level setup asserted below.
        var oyun = Sahneler.Oyun();
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0), V(0, 0, 0), V(3, 0, 0));
        var kosan = Sahneler.Karakter("Kosan", false, V(5, 0, 0), V(5, 0, 0), V(5, 0, 8));
        kosan.Run = true;
        kosan.animmask = bulletkontrol.ArmMask.SagEl;
        var keskin = Sahneler.Karakter("Keskin", true, V(8, 0, 0));
        keskin.Sniper = keskin.Rifle = keskin.OturBakin = keskin.rehinAlan = true;
        var bolum = Sahneler.Bolum(2, hedef, kosan, keskin);
        bolum.arabalarKapansın = true;
        bolum.GerekenSure = 2;
        Engine.Run(1);

        Assert.Same(hedef.gameObject, bolum.hedefler[0]);
        // Only the two characters built with true take a place in hedefler, at their own index;
        // slot 1, which matches the non-target, holds something else.
        Assert.NotSame(kosan.gameObject, bolum.hedefler[1]);
        Assert.Same(keskin.gameObject, bolum.hedefler[2]);
        Assert.Equal(2, keskin.hedeflistno);
        Assert.Equal(3f, hedef.can);
        Assert.False(oyun.arabalar[0].activeSelf);
        Assert.True(Anim(hedef).GetBool("Walk"));
        Assert.Equal(bolum.walkSpeed, hedef.GetComponent<NavMeshAgent>().speed);
        Assert.Equal(0f, Anim(hedef).GetLayerWeight(1));
        Assert.True(Anim(kosan).GetBool("Run"));
        Assert.Equal(bolum.runSpeed, kosan.GetComponent<NavMeshAgent>().speed);
        Assert.Equal(1f, Anim(kosan).GetLayerWeight(2));
        foreach (var durum in new[] { "Sniper", "Rifle", "OturBakin", "RehinAlan" })
            Assert.True(Anim(keskin).GetBool(durum), durum);

        // Sure rounds the seconds to whole Engine steps. The level has already used one step, so
        // 1.9 s stays under GerekenSure of 2 and the extra 0.2 s passes it.
        Sure(1.9f);
        Assert.False(Kaybedildi);
        Sure(0.2f);
        Assert.True(Kaybedildi);
    }

    [Fact]
    public void Devriye_BeklemeEsyaDegisimiVeGeriDonenHedefKaybettirir()
    {
        Sahneler.Oyun();
        // The path goes from the origin to (1,0,0) and then to (1,0,2). At 3.5 speed it is walked
        // well within the first 4.5 s, after which the character stands and counts as waiting.
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0), V(0, 0, 0), V(1, 0, 0), V(1, 0, 2));
        hedef.startmod = bulletkontrol.StartMode.BeklemedenSonraYuruyerekGeriDon;
        var bolum = Sahneler.Bolum(1, hedef);
        bolum.BeklemeSuresi = 3;
        bolum.EsyaDegirtir = true;
        bolum.DegisecekEsya = new GameObject("canta");
        bolum.yeniParent = new GameObject("el").transform;
        bolum.yeniParent.position = V(9, 1, 0);

        Sure(4.5f);
        Assert.True(Vector3.Distance(V(1, 0, 2), hedef.transform.position) < 0.2f);
        Assert.False(Anim(hedef).GetBool("Walk"));
        Assert.Equal(1, bolum.bekleyenadamsayisi);

        // After 6.6 s in total, the item has been moved under yeniParent and placed at its
        // position, but the walk back has not started yet.
        Sure(2.1f);
        Assert.Same(bolum.yeniParent, bolum.DegisecekEsya.transform.parent);
        Yakin(V(9, 1, 0), bolum.DegisecekEsya.transform.position);
        Assert.False(bolum.geridonus);

        Sure(1);
        Assert.True(bolum.geridonus);
        Assert.True(Anim(hedef).GetBool("Walk"));
        Assert.False(Kaybedildi);
        // The walk back starts within the next second, and reaching the end of it within 6 more
        // seconds loses the level.
        Sure(6);
        Assert.True(Kaybedildi);
    }

    [Fact]
    public void CanliBomba_GeriDonunce2SnSonraPatlar_ArayaOlumGirersePatlamaz()
    {
        // Builds the level again from scratch, so the second half of the test can run on a fresh
        // scene. BeklemeSuresi 0 removes the waiting time.
        bulletkontrol BombaliBolum()
        {
            Sahneler.Oyun();
            var bomba = Sahneler.Karakter("Bomba", true, V(0, 0, 0));
            bomba.startmod = bulletkontrol.StartMode.BeklemedenSonraYuruyerekGeriDon;
            bomba.CanliBomba = true;
            Sahneler.Bolum(1, bomba).BeklemeSuresi = 0;
            return bomba;
        }

        var bomba = BombaliBolum();
        Sure(9);
        Assert.False(Kaybedildi);
        var yer = bomba.transform.position;
        Assert.True(Vector3.Distance(V(0, 0, 6), yer) < 0.5f);
        // Within 1.5 s the bomb carrier is destroyed and a "patlama" clone appears where it stood.
        Sure(1.5f);
        Assert.True(Kaybedildi);
        Assert.Null(GameObject.Find("Bomba"));
        Yakin(yer, GameObject.Find("patlama(Clone)").transform.position);

        // LoadScene destroys every object through Engine.DestroyAll but does not touch
        // PlayerPrefs, so the health value is lowered by hand before the rebuild.
        SceneManager.LoadScene("Scene");
        PlayerPrefs.SetFloat("dusmancan", 1);
        var vurulan = BombaliBolum();
        Sure(9);
        // With 1 hit point, one body shot kills the carrier before it can explode, which wins the
        // level and leaves its object in place.
        Vur(vurulan);
        Sure(1.5f);
        Assert.True(Kazanildi);
        Assert.NotNull(GameObject.Find("Bomba"));
        Assert.Null(GameObject.Find("patlama(Clone)"));
    }

    [Fact]
    public void Vurus_HedefCanKaybederKafadanIkiKatiOlurKazanilir()
    {
        var oyun = Sahneler.Oyun();
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0));
        var yabanci = Sahneler.Karakter("Yabanci", false, V(4, 0, 0));
        var bolum = Sahneler.Bolum(1, hedef, yabanci);
        Engine.Run(1);

        // 3 − 1 = 2, so the target survives. The game stays active, the level switches to its kac
        // state and the non-target starts running.
        Vur(hedef);
        Assert.Equal(2f, hedef.can);
        Assert.True(oyun.Oyunaktif);
        Assert.True(bolum.kac);
        Assert.True(Anim(yabanci).GetBool("Run"));

        // The head shot takes the remaining 2 points. It shows headShot, plays a death animation,
        // disables the collider, spawns "kan" and wins the level.
        Vur(hedef, head: true);
        Assert.Equal(0f, hedef.can);
        Assert.True(oyun.headShot.activeSelf);
        Assert.True(Anim(hedef).GetInteger("Die") > 0);
        Assert.False(hedef.GetComponent<CapsuleCollider>().enabled);
        Assert.NotNull(GameObject.Find("kan(Clone)"));
        Assert.Equal(0, bolum.DusmanSayisi);
        Assert.True(Kazanildi);
        Sure(2.1f);
        Assert.NotNull(GameObject.Find("kanyayilma(Clone)"));
        Yakin(V(0, 0, 0), hedef.transform.position); // the body does not run on
    }

    [Fact]
    public void Vurus_HedefOlmayanVurulursaKaybedilir()
    {
        Sahneler.Oyun();
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0));
        var yabanci = Sahneler.Karakter("Yabanci", false, V(4, 0, 0));
        Sahneler.Bolum(1, hedef, yabanci);
        Engine.Run(1);

        Vur(yabanci);
        Assert.True(Anim(yabanci).GetInteger("Die") > 0);
        Assert.True(Kaybedildi);
        Assert.False(Kazanildi);
    }

    [Fact]
    public void Kacis_BirKezBaslar_KosanHedefKacarsaKaybedilir()
    {
        Sahneler.Oyun();
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0));
        var kosan = Sahneler.Karakter("Kosan", true, V(3, 0, 0));
        kosan.Run = true;
        var yabanci = Sahneler.Karakter("Yabanci", false, V(6, 0, 0));
        // The non-target waits 1 s before running, so after 0.5 s it is still at its start
        // position.
        yabanci.kosmayabaslamakicinbeklenenzaman = 1;
        var bolum = Sahneler.Bolum(2, hedef, kosan, yabanci);
        Engine.Run(1);

        Vur(hedef);
        Sure(0.5f);
        Yakin(V(6, 0, 0), yabanci.transform.position); // waits its delay before running
        // The running target survives the shot. The level is lost only after it has reached
        // KacisWaypointMover[1], between 4 and 5 seconds after the shot.
        Sure(3.5f);
        Assert.False(Kaybedildi);
        Sure(1);
        Assert.True(Kaybedildi);
        Assert.True(Vector3.Distance(bolum.KacisWaypointMover[1].position, kosan.transform.position) < 0.5f);

        Sure(1);
        Assert.False(Anim(yabanci).GetBool("Run")); // arrived
        // A second call does not restart the run of a character that has already arrived.
        bolum.KacmaBaslasin();
        Assert.False(Anim(yabanci).GetBool("Run"));
    }

    [Fact]
    public void Rehine_BolumSurerkenOldurulur_KazanildiktanSonraKacar()
    {
        (bulletkontrol alan, bulletkontrol rehine) RehineliBolum()
        {
            // Builds a fresh hostage level and returns both characters, so each half of the test
            // starts from its own scene.
            Sahneler.Oyun();
            var alan = Sahneler.Karakter("RehinAlan", true, V(0, 0, 0));
            var rehine = Sahneler.Karakter("Rehine", false, V(1, 0, 0));
            rehine.rehine = true;
            var bolum = Sahneler.Bolum(1, alan, rehine);
            bolum.RehineKurtarma = true;
            bolum.BeklemeSuresi = 2;
            return (alan, rehine);
        }

        var (_, rehine) = RehineliBolum();
        Sure(1.9f);
        Assert.True(Anim(rehine).GetBool("Rehine"));
        Assert.False(Kaybedildi);
        // Nobody was shot, so once BeklemeSuresi of 2 s runs out the hostage dies, blood spreads
        // and the level is lost.
        Sure(0.2f);
        Assert.True(Anim(rehine).GetInteger("Die") > 0);
        Assert.NotNull(GameObject.Find("kanyayilma(Clone)"));
        Assert.True(Kaybedildi);

        SceneManager.LoadScene("Scene");
        PlayerPrefs.SetFloat("dusmancan", 1);
        var (alan, kurtarilan) = RehineliBolum();
        Engine.Run(1);
        // Killing the hostage taker wins the level. The hostage stays alive and runs, and it is
        // still alive after the 2 s wait has passed.
        Vur(alan);
        Assert.True(Kazanildi);
        Assert.Equal(0, Anim(kurtarilan).GetInteger("Die"));
        Assert.True(Anim(kurtarilan).GetBool("Run"));
        Sure(2.1f);
        Assert.Equal(0, Anim(kurtarilan).GetInteger("Die"));
    }

    [Fact]
    public void Kacmasin_KarsiAtesEden6SnSonraOyuncuyuOldurur()
    {
        var oyun = Sahneler.Oyun();
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0));
        var koruma = Sahneler.Karakter("Koruma", false, V(4, 0, 0));
        // Kacmasin keeps the guard from running. karsiAtes makes it shoot back at the player.
        koruma.Kacmasin = koruma.karsiAtes = true;
        Sahneler.Bolum(1, hedef, koruma);
        Engine.Run(1);

        Vur(hedef);
        Sure(0.1f);
        Assert.True(koruma.muzzle.isPlaying);
        Assert.False(Anim(koruma).GetBool("Run"));
        var bakis = oyun.playerLookPosition - koruma.transform.position;
        // Dividing by the magnitude gives the unit direction to the player's look position, which
        // must match the guard's forward vector.
        Yakin(bakis * (1 / bakis.magnitude), koruma.transform.forward);
        // About 6 s pass after the shot before the guard kills the player: 5.9 s is not enough,
        // and 6.1 s loses the level and shows kirikCam.
        Sure(5.8f);
        Assert.False(Kaybedildi);
        Sure(0.2f);
        Assert.True(Kaybedildi);
        Assert.True(oyun.kirikCam.activeSelf);
    }

    [Fact]
    public void Kacmasin_SaskinBosDuranVeOlenOyuncuyuOldurmez()
    {
        var oyun = Sahneler.Oyun();
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0));
        var saskin = Sahneler.Karakter("Saskin", false, V(4, 0, 0));
        // Each of these characters blocks a kill in its own way: Saskin does not shoot at all,
        // BosDuruyor shoots without killing, and olen is killed before its delay is over.
        saskin.Kacmasin = saskin.Saskin = true;
        var bos = Sahneler.Karakter("Bos", false, V(8, 0, 0));
        bos.Kacmasin = bos.karsiAtes = bos.BosDuruyor = true;
        var olen = Sahneler.Karakter("Olen", true, V(12, 0, 0));
        olen.Kacmasin = olen.karsiAtes = true;
        Sahneler.Bolum(2, hedef, saskin, bos, olen);
        Engine.Run(1);

        Vur(hedef);
        // A head shot (2) followed by a body shot (1) takes olen's 3 points to 0. The other target
        // still has 2 points, so the game goes on.
        Vur(olen, head: true);
        Vur(olen);
        Sure(7);
        Assert.True(Anim(saskin).GetBool("Sasirmak"));
        Assert.False(saskin.muzzle.isPlaying);
        Assert.True(bos.muzzle.isPlaying);
        Assert.True(oyun.Oyunaktif);
    }

    [Fact]
    public void Catisma_AtesEderVeKimseKacmaz()
    {
        Sahneler.Oyun();
        var atici = Sahneler.Karakter("Atici", true, V(0, 0, 0));
        atici.Catis = true;
        var hedef = Sahneler.Karakter("Hedef", true, V(4, 0, 0));
        var bolum = Sahneler.Bolum(2, atici, hedef);
        // In a level with CatismaVar, the Catis character starts the Catisma animation at once but
        // fires only later, somewhere between 0.5 s and 3.5 s.
        bolum.CatismaVar = true;
        Sure(0.5f);
        Assert.True(Anim(atici).GetBool("Catisma"));
        Assert.False(atici.muzzle.isPlaying);
        Sure(3);
        Assert.True(atici.muzzle.isPlaying);

        Vur(hedef);
        Sure(1);
        // In this mode a shot does not set kac, so nobody starts running.
        Assert.False(bolum.kac);
        Assert.False(Anim(atici).GetBool("Run"));
    }

    [Fact]
    public void Bakis_OlumeKadarBaslangicaSonraOlumYerineYaDaOyuncuya()
    {
        // Set before the characters are built, so the first shot kills the target.
        PlayerPrefs.SetFloat("dusmancan", 1);
        var oyun = Sahneler.Oyun();
        oyun.dielookpos = V(0, 0, -3);
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0));
        var yabanci = Sahneler.Karakter("Yabanci", false, V(4, 0, 0));
        var koruma = Sahneler.Karakter("Koruma", false, V(8, 0, 0));
        koruma.karsiAtes = true;
        Sahneler.Bolum(2, hedef, yabanci, koruma);
        Engine.Run(1);
        Assert.Equal(yabanci.startLookPos.position, yabanci.lookPos);

        Vur(hedef);
        Engine.Run(1);
        // After the kill, the bystander looks at the dead target and the return-fire guard looks
        // at the player. The dead target takes its dielookpos from the game object.
        Assert.Equal(hedef.transform.position, yabanci.lookPos);
        Assert.Equal(oyun.playerLookPosition, koruma.lookPos);
        Assert.Equal(oyun.dielookpos, hedef.dielookpos);
    }

    [Fact]
    public void BolumSonu_KazanincaMenuSonrakiGorevi_KaybedinceAyniGoreviGosterir()
    {
        // Runs the whole menu → mission → menu loop. Sahneler.Kur is called after each scene
        // change so the newly loaded scene gets built.
        SceneManager.LoadScene("Menu");
        Sahneler.Kur();
        Engine.Run(1);
        MenuControl.instance.MissionGir_____BUTON();
        Sahneler.Kur();
        Engine.Run(1);
        // Killing character 0 with a head shot wins mission 1. The win raises "level" to 2, clears
        // "dusmanyok" and sets "canart" to 1.
        Vur(BolumAyarlari.instance.karakterler[0].GetComponent<bulletkontrol>(), head: true);
        Assert.True(Kazanildi);
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.Equal(0, PlayerPrefs.GetInt("dusmanyok"));
        Assert.Equal(1, PlayerPrefs.GetInt("canart"));

        oyunkontrol.instance.MenuyeDon___BUTON();
        Sahneler.Kur();
        Engine.Run(1);
        Assert.Equal("MISSION 2", MenuControl.instance.missionkac.text);
        Assert.Equal("Drug Boss", MenuControl.instance.gorevtext.text);

        MenuControl.instance.MissionGir_____BUTON();
        Sahneler.Kur();
        Engine.Run(1);
        // Shooting character 1 loses the mission, and the menu then offers mission 2 again.
        Vur(BolumAyarlari.instance.karakterler[1].GetComponent<bulletkontrol>());
        Assert.True(Kaybedildi);
        oyunkontrol.instance.MenuyeDon___BUTON();
        Sahneler.Kur();
        Engine.Run(1);
        Assert.Equal("MISSION 2", MenuControl.instance.missionkac.text);
        Assert.Equal("Drug Boss", MenuControl.instance.gorevtext.text);
    }

    [Fact]
    public void BolumBirKezBiter_SureKaybiBittiktenSonraGelmez()
    {
        PlayerPrefs.SetFloat("dusmancan", 1);
        var oyun = Sahneler.Oyun();
        var hedef = Sahneler.Karakter("Hedef", true, V(0, 0, 0));
        Sahneler.Bolum(1, hedef).GerekenSure = 1;
        Engine.Run(1);
        Vur(hedef);
        Assert.True(Kazanildi);
        // The win comes before GerekenSure runs out, and running past that time prints no
        // timed-death message.
        Assert.DoesNotContain("Zamanli olum", Cikti(() => Sure(1.5f)));
        // Further BolumSonu calls after the level has ended change neither the screens nor the
        // saved level.
        oyun.BolumSonu(true);
        oyun.BolumSonu(false);
        Assert.False(Kaybedildi);
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void Yolcu_KendiHizinda4SnSonraArabadanIner_KosDeyinceKosar()
    {
        Sahneler.Oyun();
        var adam = Sahneler.Karakter("Yolcu", false, V(0, 0, 0));
        var yolcu = adam.gameObject.AddComponent<yuru>();
        Sahneler.Bolum(1, adam);
        // araver is non-public, so it is read through reflection. Renaming the field breaks this
        // lookup.
        var araver = typeof(yuru).GetField("araver", BindingFlags.NonPublic | BindingFlags.Instance);
        Engine.Run(1);
        // The passenger's own animation speed falls between 0.7 and 1.5. It gets off after 4 s,
        // and Kos switches it to speed 2 and running.
        Assert.InRange(Anim(adam).speed, 0.7f, 1.5f);
        Assert.True((bool)araver.GetValue(yolcu));
        Sure(4);
        Assert.False((bool)araver.GetValue(yolcu));

        yolcu.Kos();
        Assert.Equal(2f, Anim(adam).speed);
        Assert.True(Anim(adam).GetBool("Run"));
    }
}
