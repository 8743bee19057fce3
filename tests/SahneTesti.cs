using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep static state (instances, saved settings), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, a fresh save and a store that is not paid.</summary>
public abstract class SahneTesti
{
    protected SahneTesti()
    {
        SceneManager.LoadScene("Test");
        PlayerPrefs.DeleteAll();
        UnityPurchasing.TestPays = false;
    }

    protected static void Sure(float saniye) => Engine.Run((int)Math.Round(saniye / Engine.Step));

    /// <summary>What the game prints while the action runs.</summary>
    protected static string Cikti(Action action)
    {
        var onceki = Console.Out;
        var yazilan = new StringWriter();
        Console.SetOut(yazilan);
        try { action(); }
        finally { Console.SetOut(onceki); }
        return yazilan.ToString();
    }
}
