/*
 * Tests the main menu. MenuAc loads the "Menu" scene, builds it and runs one step, and the tests
 * then read PlayerPrefs, text fields and panel states after each button call or purchase. Calling
 * MenuAc again in the same test acts like a later launch, because scene loads keep PlayerPrefs.
 * Store tests reach the private store controller through reflection and switch
 * UnityPurchasing.TestPays to decide whether purchases succeed.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : SahneTesti
{
    static MenuControl MenuAc()
    {
        SceneManager.LoadScene("Menu");
        var menu = Sahneler.Menu();
        // One step lets the menu's startup code write the save data and fill the UI before the
        // test reads them.
        Engine.Run(1);
        return menu;
    }

    [Fact]
    public void IlkAcilistaKayitKurulurVeEkranGosterilir()
    {
        var menu = MenuAc();

        // The first launch writes the defaults: level 1, weapon 0 owned, health and damage 1, and
        // for each of the 4 weapons an upgrade price of 200, lv 1 and power 1.
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("silah0"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("dusmancan"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("aktifdamage"));
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(200, PlayerPrefs.GetInt(i + ""));
            Assert.Equal(1, PlayerPrefs.GetInt("lv" + i));
            Assert.Equal(1f, PlayerPrefs.GetFloat(i + "gucu"));
        }
        Assert.Equal("MISSION 1", menu.missionkac.text);
        Assert.Equal("Bank Robber", menu.gorevtext.text);
        Assert.Equal("Bank Robber", menu.gorevresmi.sprite.name);
        Assert.Equal("0", menu.paratext.text);
        Assert.Equal("Do you want to watch video for 50 gold", menu.wideoodultext.text);
        Assert.Equal("2500", menu.silahfiyatText[2].text);
        Assert.Equal("200", menu.silahUpgradeText[3].text);
        Assert.Equal("DAMAGE :30", menu.silahdamageText[2].text);
        Assert.True(menu.silahAktif[0].activeSelf && menu.silahYukselt[0].activeSelf);
        Assert.True(menu.silahAl[1].activeSelf && !menu.silahSec[1].activeSelf);
        Assert.True(menu.reklamaktif.activeSelf && !menu.reklampasif.activeSelf);
    }

    [Fact]
    public void SonrakiAcilislarKaydiKorurHedefDonerCanArtar()
    {
        MenuAc();
        // Values written between launches must survive the second launch and be shown on it.
        PlayerPrefs.SetInt("para", 70);
        PlayerPrefs.SetInt("0", 800);
        var menu = MenuAc();
        Assert.Equal("70", menu.paratext.text);
        Assert.Equal("800", menu.silahUpgradeText[0].text);
        Assert.Equal(1, PlayerPrefs.GetInt("dusmankim")); // target still alive: same mission
        Assert.Equal(1f, PlayerPrefs.GetFloat("yukseklik"));

        // A "dusmankim" at the last mission index with "dusmanyok" 0 wraps back to 1. It also
        // resets "yukseklik" to 1 and turns "canart" 2 into 0 while raising health to 2.
        PlayerPrefs.SetInt("dusmankim", Sahneler.Gorevler.Length - 1);
        PlayerPrefs.SetInt("dusmanyok", 0);
        PlayerPrefs.SetFloat("yukseklik", 7);
        PlayerPrefs.SetInt("canart", 2);
        menu = MenuAc();
        Assert.Equal(1, PlayerPrefs.GetInt("dusmankim"));
        Assert.Equal("Bank Robber", menu.gorevtext.text);
        Assert.Equal(1f, PlayerPrefs.GetFloat("yukseklik"));
        Assert.Equal(0, PlayerPrefs.GetInt("canart"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("dusmancan"));

        PlayerPrefs.SetInt("dusmanyok", 0);
        // With "canart" 1 the menu moves on to Drug Boss and sets "yukseklik" to 2, while health
        // stays at 2.
        PlayerPrefs.SetInt("canart", 1);
        menu = MenuAc();
        Assert.Equal("Drug Boss", menu.gorevtext.text);
        Assert.Equal(2f, PlayerPrefs.GetFloat("yukseklik"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("dusmancan"));
    }

    [Fact]
    public void SilahSecilince_AktifSilahVeHasarDegisir()
    {
        PlayerPrefs.SetInt("silah2", 1);
        var menu = MenuAc();
        // Selecting owned weapon 2 sets its damage of 3 and moves the active mark away from weapon
        // 0, whose select button comes back.
        menu.Silah___Secim___BUTONU(2);
        Assert.Equal(3f, PlayerPrefs.GetFloat("aktifdamage"));
        Assert.True(menu.silahAktif[2].activeSelf);
        Assert.True(menu.silahSec[0].activeSelf && !menu.silahAktif[0].activeSelf);
    }

    [Fact]
    public void SilahSatinAlma_ParaYetinceOdenirYetmeyinceUyarir()
    {
        var menu = MenuAc();
        PlayerPrefs.SetInt("para", 1500);
        // Weapon 1 costs 1000: 1500 − 1000 = 500. The purchase also makes it the active weapon.
        menu.Silah_Satin_Al_BUTON(1);
        Assert.Equal("500", menu.paratext.text);
        Assert.Equal(1, PlayerPrefs.GetInt("silah1"));
        Assert.True(menu.silahAktif[1].activeSelf);
        Assert.False(menu.parauyari.activeSelf);

        // Weapon 2 costs 2500, which is more than the 500 left, so only the warning is shown and
        // the save stays the same.
        menu.Silah_Satin_Al_BUTON(2);
        Assert.True(menu.parauyari.activeSelf);
        Assert.Equal(500, PlayerPrefs.GetInt("para"));
        Assert.Equal(0, PlayerPrefs.GetInt("silah2"));
        Assert.Equal(1, PlayerPrefs.GetInt("aktifsilah"));
    }

    [Fact]
    public void SilahYukseltme_ParaYetinceYukselirYetmeyinceUyarir()
    {
        var menu = MenuAc();
        PlayerPrefs.SetInt("para", 300);
        // The first upgrade costs 200: 300 − 200 = 100. It raises lv0 to 2, shows 20 damage and a
        // next price of 800, and sets the active damage to 2.
        menu.silahUpgrade___BUTTON(0);
        Assert.Equal("100", menu.paratext.text);
        Assert.Equal(2, PlayerPrefs.GetInt("lv0"));
        Assert.Equal("800", menu.silahUpgradeText[0].text);
        Assert.Equal("DAMAGE :20", menu.silahdamageText[0].text);
        Assert.Equal(2f, PlayerPrefs.GetFloat("aktifdamage"));

        // 800 is more than the 100 left, so the upgrade is refused.
        menu.silahUpgrade___BUTTON(0);
        Assert.True(menu.parauyari.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("lv0"));
        Assert.Equal(100, PlayerPrefs.GetInt("para"));
    }

    [Fact]
    public void GorevPaneliVeMenuPanelleri()
    {
        var menu = MenuAc();
        menu.Mission___Buton();
        // With a damage of 1, a health of 1 is reported as enough, while a health of 2 asks for an
        // upgrade.
        Assert.Equal("Weapon damage power is enough", menu.canyeterlimiText.text);
        Assert.True(menu.mission.activeSelf && !menu.giris.activeSelf && menu.canyeterliobj.activeSelf);
        PlayerPrefs.SetFloat("dusmancan", 2);
        menu.Mission___Buton();
        Assert.Equal("Upgrade Required", menu.canyeterlimiText.text);
        Assert.True(menu.canyetersizobj.activeSelf && !menu.canyeterliobj.activeSelf);

        menu.Market___BUTTON();
        Assert.True(menu.market.activeSelf && !menu.mission.activeSelf);
        menu.Market___KAPAT___BUTTON();
        Assert.True(menu.giris.activeSelf && !menu.market.activeSelf);

        // The test expects the scroll position set before choosing a weapon to come back on the
        // next launch when the store opens.
        menu.scr.verticalNormalizedPosition = 0.3f;
        menu.Silah___Secim___BUTONU(0);
        menu = MenuAc();
        menu.Store___Buton();
        Assert.True(menu.store.activeSelf && !menu.giris.activeSelf);
        Assert.Equal(0.3f, menu.scr.verticalNormalizedPosition);
        menu.Store___KAPAT___Buton();
        Assert.True(menu.giris.activeSelf && !menu.store.activeSelf);
    }

    [Fact]
    public void GoreveGiris_YuklemeGosterilirSahneYuklenir()
    {
        var menu = MenuAc();
        menu.MissionGir_____BUTON();
        Assert.True(menu.loading.activeSelf);
        Assert.Equal("Scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OdulluVideo_SonunaKadarIzleninceAltinVerir()
    {
        PlayerPrefs.SetInt("basla", 1);
        PlayerPrefs.SetInt("level", 3);
        var menu = MenuAc();
        // At level 3 a fully watched video adds 150 gold to an empty balance. Skipped and Failed
        // results add nothing.
        menu.ShowRewardedVideo();
        Assert.Equal("150", menu.paratext.text);

        menu.HandleShowResult(UnityEngine.Advertisements.ShowResult.Skipped);
        menu.HandleShowResult(UnityEngine.Advertisements.ShowResult.Failed);
        Assert.Equal(150, PlayerPrefs.GetInt("para"));
    }

    /// <summary>
    /// Reads the private static store controller by reflection. The field name must match
    /// IAPManager's field exactly.
    /// </summary>
    static IStoreController Magaza() =>
        (IStoreController)typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    [Fact]
    public void Magaza_OdenmeyenAlimBasarisizOdenenAlimIslenir()
    {
        var menu = MenuAc();
        // Eleven products are registered with the store.
        Assert.Equal(11, Magaza().products.all.Length);

        // With TestPays false the purchase fails: the failure is printed, and neither the weapon
        // nor the gold is granted.
        string cikti = Cikti(() => IAPManager.Instance.buystarter());
        Assert.Contains("OnPurchaseFailed", cikti);
        Assert.Equal(0, PlayerPrefs.GetInt("silah1"));
        Assert.Equal("0", menu.paratext.text);

        // From here on purchases succeed. The starter pack grants 3000 gold and weapon 1, and the
        // purchase is reported to AppsFlyer.
        UnityPurchasing.TestPays = true;
        cikti = Cikti(() => IAPManager.Instance.buystarter());
        Assert.Contains("Purchased: 1 pack starter", cikti);
        Assert.Contains("AppsFlyer af_purchase", cikti);
        Assert.Equal("3000", menu.paratext.text);
        Assert.True(menu.silahAktif[1].activeSelf);
        menu.Silah___Secim___BUTONU(0);
        Assert.True(menu.silahSec[1].activeSelf);

        IAPManager.Instance.buystarter(); // a pack is sold once
        Assert.Equal("3000", menu.paratext.text);

        // 3000 + 50000 = 53000.
        IAPManager.Instance.buy50();
        Assert.Equal("53000", menu.paratext.text);

        IAPManager.Instance.buynoads();
        Assert.True(menu.reklampasif.activeSelf && !menu.reklamaktif.activeSelf && !menu.reklamaktif2.activeSelf);

        // The pro pack selects weapon 3 and adds 60000: 53000 + 60000 = 113000.
        IAPManager.Instance.buypro2();
        Assert.Equal(3, PlayerPrefs.GetInt("aktifsilah"));
        Assert.True(menu.silahAktif[3].activeSelf);
        Assert.Equal("113000", menu.paratext.text);

        PlayerPrefs.SetInt("para", 5);
        // The refill purchase prints its name but leaves the balance at 5.
        Assert.Contains("refill", Cikti(() => IAPManager.Instance.buyrefill()));
        Assert.Equal("5", menu.paratext.text);
    }

    [Fact]
    public void GeriYukleme_YalnizIPhoneVeMacte()
    {
        MenuAc();
        // Application.platform is changed for the test, and the finally block puts it back so
        // later tests see the real value.
        var platform = Application.platform;
        try
        {
            Application.platform = RuntimePlatform.WindowsPlayer;
            // Restoring purchases is only supported on iPhone and Mac, so on Windows it prints a
            // refusal.
            Assert.Contains("Not supported on this platform", Cikti(() => IAPManager.Instance.RestorePurchases()));
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.Contains("RestorePurchases continuing: True", Cikti(() => IAPManager.Instance.RestorePurchases()));
        }
        finally
        {
            Application.platform = platform;
        }
    }
}
