/*
 * Tests for the pop-up manager's three kinds of pop-up: a plain message, the quit confirmation and
 * the rating request. For each one they check which of its six buttons are shown, and what the
 * answers do to the canvas, the app and the NeverRate pref. xUnit creates a new instance for each
 * test, so each test starts its own menu in the constructor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopUpTests : SceneTest
{
    readonly PopUpManager popUps;

    public PopUpTests()
    {
        Program.StartMenu();
        popUps = GameObject.Find("PopUpManager").GetComponent<PopUpManager>();
    }

    // OK, quit yes and no, rate yes, later and never.
    bool[] ButtonsShown()
    {
        // The order of this array fixes the position of each button in the bool arrays that the
        // tests expect.
        var buttons = new[] { popUps.okButton, popUps.appQuitYesButton, popUps.appQuitNoButton, popUps.rateYesButton, popUps.rateLaterButton, popUps.rateNeverButton };
        return buttons.Select(button => button.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void MessagePopupHasOnlyOkAndOkClosesIt()
    {
        popUps.DisplayPopUp();
        Assert.True(popUps.popUpCanvas.activeSelf);
        Assert.Equal(new[] { true, false, false, false, false, false }, ButtonsShown());
        popUps.OKPressed();
        Assert.False(popUps.popUpCanvas.activeSelf);
    }

    [Fact]
    public void QuitPopupAsksThenQuits()
    {
        popUps.displayApplicationQuitPopup();
        Assert.True(popUps.popUpCanvas.activeSelf);
        Assert.Equal("Alert", popUps.popUpHeadingText.text);
        Assert.Equal("Are you sure you want to quit this game?", popUps.popUpMessageText.text);
        Assert.Equal(new[] { false, true, true, false, false, false }, ButtonsShown());
        Printed();
        // Only quitting is checked: the app prints a single quit line.
        popUps.quitGame();
        Assert.Equal(new[] { "[App] quit" }, Printed());
    }

    [Fact]
    public void RatingPopupClosesOnYesAndRemembersNever()
    {
        popUps.showRatingPopup();
        Assert.Equal("RATE THIS GAME", popUps.popUpHeadingText.text);
        Assert.Equal(new[] { false, false, false, true, true, true }, ButtonsShown());
        popUps.RatingYesPressed();
        Assert.False(popUps.popUpCanvas.activeSelf);
        // Answering yes closes the pop-up but leaves NeverRate at 0. Only the never answer sets it
        // to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("NeverRate"));

        popUps.showRatingPopup();
        popUps.RatingNeverPressed();
        Assert.False(popUps.popUpCanvas.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("NeverRate"));
    }
}
