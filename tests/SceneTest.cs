using System;
using System.IO;
using AdColony;
using AppTrackerUnitySDK;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Reads what the stand-ins print, and destroys what the test built.
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly float frameLength = Time.unscaledDeltaTime;

    protected SceneTest()
    {
        Console.SetOut(output);
    }

    // The lines printed since the last call.
    protected string[] Printed()
    {
        string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        output.GetStringBuilder().Clear();
        return lines;
    }

    public void Dispose()
    {
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
        PlayerPrefs.DeleteAll();
        Time.unscaledDeltaTime = frameLength;
        Advertisement.noFill = Chartboost.noFill = Ads.noFill = AdRequest.noFill = AppTrackerAndroid.noFill = false;
        Console.SetOut(console);
    }
}
