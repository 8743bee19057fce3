// The start: plays Unity's part. It builds the menu scene, presses the buttons a player would, builds
// the level "Scene" when the menu loads it, runs the frames and fires the shots as the bullet asset
// would, then goes back to the menu; the second mission is lost by hitting the bystander.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // Sahneler.Kur builds the menu whenever the active scene is not named "Scene". So on first
        // launch, and after MenuyeDon___BUTON loads "Menu", this call gives a menu scene.
        var menu = Menu("Menu start (first launch)");

        Adim("Mission panel");
        menu.Mission___Buton();
        Console.WriteLine(menu.canyeterlimiText.text);
        menu.Mission___KAPAT___Buton();

        Adim("Store: buy weapon 1 without the gold");
        menu.Store___Buton();
        menu.Silah_Satin_Al_BUTON(1);
        Console.WriteLine("money warning shown: " + menu.parauyari.activeSelf);
        menu.ParaUyari___KAPAT___BUTON();

        Adim("Rewarded videos until the first upgrade is paid for");
        // The gold and weapon 0's upgrade price are read back from their UI texts, so both must
        // hold plain integers or int.Parse throws. The loop ends only once the shown gold reaches
        // the shown price.
        while (int.Parse(menu.paratext.text) < int.Parse(menu.silahUpgradeText[0].text))
        {
            menu.ShowRewardedVideo();
            Console.WriteLine("gold: " + menu.paratext.text);
        }

        Adim("Upgrade weapon 0");
        menu.silahUpgrade___BUTTON(0);
        Silahlar(menu);
        menu.Store___KAPAT___Buton();

        Adim("Market: buy 25k gold (the store is not paid)");
        menu.Market___BUTTON();
        // UnityPurchasing.TestPays is never set here, so the billing stub answers this purchase
        // through OnPurchaseFailed, not ProcessPurchase.
        IAPManager.Instance.buy25();
        Console.WriteLine("gold: " + menu.paratext.text);
        menu.Market___KAPAT___BUTTON();

        Gorev(menu, "Hedef", true);
        // MenuyeDon___BUTON asked for "Menu", so this rebuilds the whole menu scene. The new
        // MenuControl replaces the reference used so far.
        menu = Menu("Back in the menu");
        Gorev(menu, "Yabanci", false);
        Menu("Back in the menu");
    }

    static void Adim(string adim) => Console.WriteLine("\n== " + adim);

    static MenuControl Menu(string adim)
    {
        Adim(adim);
        Sahneler.Kur();
        // One frame is enough for every behaviour's Start to run, so the texts printed below are
        // filled in.
        Engine.Run(1);
        var menu = MenuControl.instance;
        Console.WriteLine(menu.missionkac.text + ": " + menu.gorevtext.text + " (picture " + menu.gorevresmi.sprite.name + ")");
        Console.WriteLine("gold " + menu.paratext.text + " | " + menu.wideoodultext.text + " | ads " + (menu.reklamaktif.activeSelf ? "on" : "off"));
        Silahlar(menu);
        return menu;
    }

    static void Silahlar(MenuControl menu)
    {
        for (int i = 0; i < menu.silahFiyatlari.Length; i++)
        {
            // Active outranks buyable, which outranks selectable. A weapon that is neither active
            // nor buyable is reported as one to select.
            string durum = menu.silahAktif[i].activeSelf ? "active" : menu.silahAl[i].activeSelf ? "to buy" : "to select";
            Console.WriteLine("weapon " + i + ": price " + menu.silahfiyatText[i].text + ", upgrade " + menu.silahUpgradeText[i].text
                + ", " + menu.silahdamageText[i].text + ", " + durum + (menu.silahYukselt[i].activeSelf ? ", upgradable" : ""));
        }
    }

    static void Gorev(MenuControl menu, string vurulan, bool head)
    {
        Adim("Enter the mission");
        menu.Mission___Buton();
        Console.WriteLine(menu.canyeterlimiText.text);
        menu.MissionGir_____BUTON();
        // Kur below builds the level only if MissionGir_____BUTON left the active scene named
        // "Scene". Otherwise it builds the menu again.
        Console.WriteLine("loading, scene asked for: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Sahneler.Kur();
        // The characters are taken from BolumAyarlari before any frame runs. They are later found
        // by name, so the names given in Sahneler.Seviye must match "Hedef", "Yabanci" and
        // "Yolcu".
        var adamlar = BolumAyarlari.instance.karakterler.Select(k => k.GetComponent<bulletkontrol>()).ToList();
        // At 0.02 s a frame, 50 frames are one simulated second, in which a walking character
        // moves along its waypoints.
        Engine.Run(50);
        foreach (var adam in adamlar)
            Console.WriteLine(adam.name + " at " + adam.transform.position + (adam.hedef ? ", the target" : ""));

        var hedef = adamlar.First(a => a.name == vurulan);
        Adim((head ? "Head shot at " : "Body shot at ") + vurulan);
        // The hit lands 1.7 m above the feet for the head and 1.2 m for the body. Its normal
        // points to -z, toward the player's side of the level.
        var vurus = new RaycastHit { point = hedef.transform.position + new Vector3(0, head ? 1.7f : 1.2f, 0), normal = new Vector3(0, 0, -1) };
        hedef.OnHit(vurus, new AS_Bullet { head = head });
        adamlar.First(a => a.name == "Yolcu").GetComponent<yuru>().Kos(); // the passenger is told to run off
        // 100 frames are two simulated seconds, time for the death, the fleeing and the end of the
        // level to play out.
        Engine.Run(100);
        var oyun = oyunkontrol.instance;
        foreach (var adam in adamlar)
        {
            var anim = adam.GetComponent<Animator>();
            // A Die value above zero counts as dead and is checked first, so a dead character that
            // still has Run set prints as dead.
            Console.WriteLine(adam.name + (anim.GetInteger("Die") > 0 ? " is dead" : anim.GetBool("Run") ? " runs" : " stands") + " at " + adam.transform.position);
        }
        Console.WriteLine("win screen " + oyun.kazanmaEkrani.activeSelf + ", lose screen " + oyun.kaybetmeEkrani.activeSelf
            + ", head shot sign " + oyun.headShot.activeSelf);
        // Loading "Menu" here is what makes the next Sahneler.Kur build the menu rather than the
        // level.
        oyun.MenuyeDon___BUTON();
    }
}
