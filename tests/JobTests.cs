/*
 * Each test plays one job through the shared Play helpers, feeding input lines to the example and
 * asserting on the printed screen dump, sound and ad log, the saved PlayerPrefs file and live
 * scene objects. Tests start from the fresh scene the base constructor builds, with Random fixed
 * at 0.1 unless a test sets it. Counts in the assertions follow from earlier steps, so changing a
 * step's order or number changes the expected text.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job the game offers, played as the player would.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void OpeningShowsTheBestsAThemeAndMenuMusic()
    {
        // Writing the prefs file before restart lets the rebuilt game load these bests, so the
        // menu should show them as level 3 and level 7.
        File.WriteAllLines(PlayerPrefs.m_file, new[] { "missInd=3", "reEndMax=7" });
        restart();
        string screen = show();
        Assert.Contains("music bgm", screen);
        Assert.Contains("missTxt \"最佳:第3关\"", screen);
        Assert.Contains("rEndTxt \"最佳:第7关\"", screen);
        Assert.Contains("Theme1(Clone)", screen);
    }

    [Fact]
    public void TheVibrationToggleShowsFlipsSavesAndIsObeyed()
    {
        // Opening the settings shows the vibration button in its on look; clicking it switches the
        // look and writes yaoState=0 to the prefs file.
        Assert.Contains("sharkBtn [game_zd_01]", play("click MainMenuView clickSysBtn", "show"));
        Assert.Contains("sharkBtn [game_zd_02]", play("click MainMenuView clickSharkBtn", "show"));
        Assert.Contains("yaoState=0", prefs);
        // The bump hit still plays its sound, but with vibration off no vibrate line may be
        // printed.
        string played = play("click MainMenuView clickStartMissGame", "touch 540 960", "hit trap1", "hit strap1", "hit bump");
        Assert.Contains("sound tnt", played);
        Assert.DoesNotContain("vibrate", played);
    }

    [Fact]
    public void AMissionRunsSixRoundsOfRisingTiersAndIsWon()
    {
        // A mission after an endless game still starts with its own first round.
        play("click MainMenuView clickStartREndGame", "key escape", "click MainMenuView clickStartMissGame");
        // Tier A, A, A, B, B, C; with the same draw each time, a layout never repeats the last one.
        string[] layouts = { "101", "102", "101", "202", "201", "302" };
        // The ball count goes with the layout drawn: 101 gives 8, 102 gives 10, 202 gives 12, 201
        // gives 10 and 302 gives 15.
        int[] balls = { 8, 10, 8, 12, 10, 15 };
        string played = "";
        for (int round = 1; round <= 6; round++)
        {
            string screen = show();
            Assert.Contains("TrapGroup_" + layouts[round - 1] + "(Clone)", screen);
            Assert.Contains("ballNumTxt \"x " + balls[round - 1] + "\"", screen);
            for (int i = 1; i <= 6; i++)
            {
                // In round 3, images 1 and 2 must show game_gk_03 and image 3 game_gk_04, while
                // images 4 to 6 show neither marker.
                string marker = "missValImg" + i + (i < round ? " [game_gk_03]" : " [game_gk_04]");
                Assert.Equal(i <= round, screen.Contains(marker));
            }

            played = clearRound();
        }

        Assert.Contains("sound win", played);
        string won = show();
        Assert.Contains("WinView", won);
        // After the sixth round all six progress images show the cleared marker.
        Assert.Equal(6, Regex.Matches(won, @"missValImg\d \[game_gk_03\]").Count);
        Assert.Contains("missInd=2", prefs);
        // A second win while the win panel shows brings no fail screen.
        game.endGameView(true);
        Assert.DoesNotContain("FailView", show());
        // Next leads to mission 2 with its progress reset to the first round and the win panel
        // gone.
        string next = play("click WinView clickNext", "show");
        Assert.Contains("missSTxt \"2\"", next);
        Assert.Contains("missValImg1 [game_gk_04]", next);
        Assert.DoesNotContain("WinView", next);
    }

    [Fact]
    public void AnEndlessGameGives30BallsCountsRoundsAndSavesTheBest()
    {
        Random.m_fixed = 0.9f; // draws the last endless layout
        string screen = play("click MainMenuView clickStartREndGame", "show");
        Assert.Contains("TrapGroup_301(Clone)", screen);
        Assert.Contains("ballNumTxt \"x 30\"", screen);
        Assert.Contains("rEndTxt \"关卡:1\"", screen);
        Assert.Contains("ballDrNumTxt \"12个球内通关 赢得奖励\"", screen);
        // One shot leaves 29 of the 30 balls, and the bonus of 7 for clearing brings the count to
        // 36.
        shoot(1);
        clearRound();
        screen = show();
        Assert.Contains("txt \"+7\"", screen);
        Assert.Contains("ballNumTxt \"x 36\"", screen);
        Assert.Contains("rEndTxt \"关卡:2\"", screen);
        // Reaching round 2 saves 2 as the endless best.
        Assert.Contains("reEndMax=2", prefs);
    }

    [Fact]
    public void AShotAimsFiresCountsDownAndTheLastStartsTheFailScreen()
    {
        play("click MainMenuView clickStartMissGame");
        // Touching the screen corner aims the gun at -55 degrees on x and sends the ball up and to
        // the right.
        string played = play("touch 1080 1920");
        Assert.Contains("sound shoot", played);
        Assert.Contains("vibrate 50", played);
        Assert.Equal(-55, game.m_gunObj.localRotation.eulerAngles.x);
        Rigidbody ball = game.m_ballBg.GetChild(0).GetComponent<Rigidbody>();
        Assert.True(ball.velocity.x > 0 && ball.velocity.y > 0);
        string screen = show();
        Assert.Contains("ballNumTxt \"x 7\"", screen);
        Assert.Contains("Battery_Effect_01(Clone)", screen);
        // Seven more shots use the rest of the 8 balls, so the fail screen is already active.
        shoot(7);
        Assert.True(game.m_FailView.gameObject.activeSelf);
        // With no balls left, a touch fires nothing and prints nothing.
        Assert.Equal("", shoot(1));
        // The last ball still clears the round: the fail screen goes, and its end never comes.
        clearRound();
        Assert.False(game.m_FailView.gameObject.activeSelf);
        Assert.DoesNotContain("sound fail", play("wait 5"));
    }

    [Fact]
    public void BallsFreeBubblesBreakBarsAndBurstPinBubbles()
    {
        play("click MainMenuView clickStartMissGame", "touch 540 960");
        Rigidbody staticBubble = find("trap2").GetComponent<Rigidbody>();
        // A bubble stays frozen until a ball hits it, then its constraints are lifted so it can
        // fall.
        Assert.Equal(RigidbodyConstraints.FreezeAll, staticBubble.constraints);
        Assert.Contains("sound collision1", play("hit trap2"));
        Assert.Equal(RigidbodyConstraints.None, staticBubble.constraints);

        STrapGroupView bars = find("bars").GetComponent<STrapGroupView>();
        Assert.Contains("sound break1", play("hit strap1"));
        Assert.Null(find("strap1"));
        Assert.NotNull(find("piece1"));
        // The bars stay shown 0.9 s after the break and are gone by 1.1 s.
        play("wait 0.9");
        Assert.True(bars.m_isShow);
        play("wait 0.2");
        Assert.False(bars.m_isShow);

        string played = play("hit bump");
        Assert.Contains("sound tnt", played);
        Assert.Contains("vibrate 200", played);
        Assert.Null(find("bump"));
        Assert.True(find("trap1").GetComponent<Rigidbody>().velocity.magnitude > 0);
        // After 3 s the fired ball is gone from the ball layer.
        play("wait 3");
        Assert.Equal(0, game.m_ballBg.childCount);
    }

    [Fact]
    public void ThePlatformTakesWhatFallsOnIt()
    {
        play("click MainMenuView clickStartMissGame");
        TrapView bubble = find("trap1").GetComponent<TrapView>();
        play("fall trap1");
        Assert.False(bubble.m_isShow);
        // The fallen bubble hides at once and after 2 s is inactive with its scale shrunk to 0.
        play("wait 2");
        Assert.False(bubble.gameObject.activeSelf);
        Assert.Equal(0, bubble.transform.localScale.x, 3);

        STrapGroupView bars = find("bars").GetComponent<STrapGroupView>();
        play("fall strap1");
        Assert.False(bars.m_isShow);
        Assert.Null(find("strap1"));
    }

    [Fact]
    public void TheFailScreenOffersOneContinueForAnAd()
    {
        play("click MainMenuView clickStartMissGame");
        // Eight shots spend every ball; after the 5 s wait the fail sound plays and the countdown
        // starts at 5.
        shoot(8);
        Assert.Contains("efSp", show());
        Assert.Contains("sound fail", play("wait 5"));
        string screen = show();
        Assert.Contains("saveBtn", screen);
        Assert.DoesNotContain("closeBtn", screen);
        Assert.Contains("timeNum \"5\"", screen);
        Assert.Contains("lvNum \"第1关\"", screen);
        Assert.Contains("timeNum \"4\"", play("wait 1", "show"));

        // Watching the ad for the continue closes the fail screen and gives 5 new balls.
        Assert.Contains("ad 3 watched", play("click FailView clickSave"));
        screen = show();
        Assert.DoesNotContain("FailView", screen);
        Assert.Contains("ballNumTxt \"x 5\"", screen);

        shoot(5);
        // Once the continue is used, the next fail screen offers only close, and closing shows an
        // ad and returns to the menu.
        string played = play("wait 5");
        Assert.Contains("ad 2 shown", played);
        screen = show();
        Assert.DoesNotContain("saveBtn", screen);
        Assert.Contains("closeBtn", screen);
        played = play("click FailView clickClose");
        Assert.Contains("ad 5 shown", played);
        Assert.True(Example.m_menu.gameObject.activeSelf);
    }

    [Fact]
    public void PowerUpsGiveABombBallAndTenSecondsOfFreeBalls()
    {
        play("click MainMenuView clickStartMissGame");
        // The bomb power-up, bought with an ad, makes the next shot free: the count stays at 8 and
        // the ball trails an explosion.
        Assert.Contains("ad 4 watched", play("click MainGameView clickBumpTool"));
        play("touch 540 960");
        string screen = show();
        Assert.Contains("ballNumTxt \"x 8\"", screen);
        Assert.Contains("Explosion_Trail_01(Clone)", screen);
        // Two hits by the bomb ball blow up once only.
        Assert.Single(Regex.Matches(play("hit trap1", "hit trap1"), "sound tnt"));
        play("touch 540 960");
        Assert.Contains("ballNumTxt \"x 7\"", show());

        Assert.Contains("ad 4 watched", play("click MainGameView clickReEndTool"));
        // A second click while free balls run prints nothing.
        Assert.Equal("", play("click MainGameView clickReEndTool"));
        shoot(2);
        screen = play("wait 2", "show");
        Assert.Contains("ballNumTxt \"x 7\"", screen);
        // Two shots in the free time leave the count at 7, and 2 s in the timer reads 7.9 s.
        Assert.Contains("rEndTImeTxt \"7.9s\"", screen);
        // When the ten seconds end the timer image goes, and shots cost a ball again.
        play("wait 8");
        Assert.DoesNotContain("rEndImg", show());
        shoot(1);
        Assert.Contains("ballNumTxt \"x 6\"", show());
    }

    [Fact]
    public void EscapeReturnsToTheMenuAndOnTheMenuAsksAndroidToGoBack()
    {
        play("click MainMenuView clickStartMissGame", "touch 540 960");
        // Escape held for a while acts once a press: in the game it goes back to the menu alone.
        string played = holdEscape();
        Assert.Contains("music bgm", played);
        Assert.DoesNotContain("android", played);
        Assert.True(Example.m_menu.gameObject.activeSelf);
        Assert.False(game.gameObject.activeSelf);
        Assert.Equal(0, game.m_trapBg.childCount + game.m_ballBg.childCount);
        // On the menu the same hold sends exactly one Android back request.
        Assert.Single(Regex.Matches(holdEscape(), "android doback"));
    }

    private string holdEscape()
    {
        // The key is held for 0.2 s, then released and one more zero-length step runs, so a repeat
        // on a held key would show as extra output.
        Input.m_keys.Add(KeyCode.Escape);
        string played = play("wait 0.2");
        Input.m_keys.Clear();
        return played + play("wait 0");
    }

    [Fact]
    public void TheSettingsPanelPausesTheGameUntilClosedAndTheShopOpens()
    {
        play("click MainMenuView clickStartMissGame", "touch 540 960", "click PublicView clickSysBtn", "wait 5");
        // With the settings panel open the game is paused, so the ball is still there after 5 s;
        // after closing it leaves within 4 s.
        Assert.Equal(1, game.m_ballBg.childCount);
        play("click sysView clickClose", "wait 4");
        Assert.Equal(0, game.m_ballBg.childCount);
        Assert.Contains("shopView", play("click PublicView clickShopBtn", "show"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // Turning vibration off and reaching endless round 2 must both be read back after the
        // restart.
        play("click MainMenuView clickSysBtn", "click MainMenuView clickSharkBtn", "click MainMenuView clickStartREndGame");
        clearRound();
        restart();
        Assert.Contains("rEndTxt \"最佳:第2关\"", show());
        Assert.False(manager.m_UserInfo.YaoState);
    }
}
