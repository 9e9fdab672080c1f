using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 1: the start, the HUD, missions, cutscenes, story points, shops and pickups.</summary>
public class CityTests : GameTest
{
    [Fact]
    public void TheFirstRunStartsFrozenInMissionOneAndBriefsAfterTheTitle()
    {
        SceneManager.LoadScene(1);
        Do("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Do("tap Resume", "wait 6");
        Assert.Equal(1, GameManager.currentActiveLevel);
        Assert.Equal("Mission 1", Get<UIController>().levelTitle.text);
        Assert.Equal("$500", Find("CashText").GetComponent<Text>().text);
        Assert.True(Shown("ConversationPanel"));
        Assert.StartsWith("Mission 1:", Find("ConversationText").GetComponent<Text>().text);
    }
}
