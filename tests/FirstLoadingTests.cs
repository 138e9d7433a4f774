/*
 * Runs FirstLoading on two launches. With 512 MB of memory and empty prefs, it opens build index
 * 10 with low graphics and the intro enabled. Once isFirstGame is 1, a fresh loader opens build
 * index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FirstLoadingTests : EngineTest
{
    [Fact]
    public void FirstLaunchOnSmallDeviceLoadsTheIntroWithLowGraphicsAndLaterLaunchesTheMenu()
    {
        SystemInfo.systemMemorySize = 512;
        new GameObject("Loader").AddComponent<FirstLoading>();
        Engine.Step(2);

        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0f, PlayerPrefs.GetFloat("graphLevel"));
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(1, PlayerPrefs.GetInt("isIntroEnabled"));
        Assert.Equal(QualitySettings.names.Length - 3, QualitySettings.GetQualityLevel());

        // Only isFirstGame changes between the two launches; every pref the first run wrote is
        // still there.
        PlayerPrefs.SetInt("isFirstGame", 1);
        new GameObject("Loader").AddComponent<FirstLoading>();
        Engine.Step(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        NoScriptErrors();
    }
}
