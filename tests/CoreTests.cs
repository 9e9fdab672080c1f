/*
 * Drives two coroutine-based scripts through the test host's commands and checks that typing
 * follows scaled game time while the loading bar advances by frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Game scripts that rest on the engine core: coroutines, scaled time, preferences.</summary>
public class CoreTests : GameTest
{
    [Fact]
    public void AutoTypeTypesOneLetterPer30msOfGameTimeAndStallsWhilePaused()
    {
        Text text = null;
        Engine.Build(() =>
        {
            var go = new GameObject("Story");
            text = go.AddComponent<Text>();
            go.AddComponent<AutoType>().story = "Hello";
        });
        Assert.Equal("H", text.text);
        // Typing starts on build, so "H" is shown at once; 0.07 s adds two letters at 30 ms each,
        // giving "Hel".
        Do("wait 0.07");
        Assert.Equal("Hel", text.text);
        // With a zero time scale the typing waits do not finish, so a whole second adds no letter.
        Time.timeScale = 0;
        Do("wait 1");
        Assert.Equal("Hel", text.text);
        Time.timeScale = 1;
        Do("wait 1");
        Assert.Equal("Hello", text.text);
    }

    [Fact]
    public void LoadingBarCountsOnePercentAFrameToHundredThenResets()
    {
        var bar = Get<loading>();
        bar.StartCoroutine("LoadingBar");
        Do("wait 0.5");
        Assert.Equal("Loading 30%", bar.loadingPercent.text);
        Assert.Equal(0.3f, bar.loadingbar.fillAmount, 3);
        Do("wait 1.5");
        Assert.Equal("Loading 100%", bar.loadingPercent.text);
        // Starting again after 100% counts from zero: 0.05 s shows 3%.
        bar.StartCoroutine("LoadingBar");
        Do("wait 0.05");
        Assert.Equal("Loading 3%", bar.loadingPercent.text);
    }
}
