/*
 * Each test checks a rule the job tests leave unexercised, using the same Play helpers and fixed
 * Random draw.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The rules the jobs rest on, where the job tests leave a branch untried.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void AnEndlessRoundClearedPastItsCountGivesNoBonus()
    {
        play("click MainMenuView clickStartREndGame");
        // Nine shots leave 21 of the 30 balls, and clearing then adds no bonus, so the count stays
        // 21 and no plus text appears.
        shoot(9);
        clearRound();
        string screen = show();
        Assert.Contains("ballNumTxt \"x 21\"", screen);
        Assert.DoesNotContain("txt \"+", screen);
    }

    [Fact]
    public void TheBallBoxesShowAsManyIconsAsBallsUpToTheirSize()
    {
        play("click MainMenuView clickStartMissGame");
        // At mission start the main box shows every icon and the extra box none.
        Assert.All(game.m_ballBox.m_ballObjs, ball => Assert.True(ball.gameObject.activeSelf));
        Assert.All(game.m_ballErBox.m_ballObjs, ball => Assert.False(ball.gameObject.activeSelf));
        shoot(5);
        // After 5 of 8 balls, 3 remain, so only the first three of the five icons show.
        Assert.Equal(new[] { true, true, true, false, false }, game.m_ballBox.m_ballObjs.Select(ball => ball.gameObject.activeSelf));
    }

    [Fact]
    public void LeftoverBallsCarryOverAsExtraBallsFiredOneAShot()
    {
        play("click MainMenuView clickStartMissGame");
        shoot(3);
        // Three shots leave 5 of 8 balls, which pass to the next round as 5 extra balls.
        clearRound();
        string screen = show();
        Assert.Contains("txt \"+5\"", screen);
        Assert.Contains("ballErNumTxt \"额外 + 5个\"", screen);
        shoot(1);
        // One touch fires a normal and an extra ball together, so round two's 10 balls fall to 9
        // and the extras to 4.
        Assert.Equal(new[] { "ball_01(Clone)", "ball_02(Clone)" }, Enumerable.Range(0, 2).Select(i => game.m_ballBg.GetChild(i).gameObject.name));
        screen = show();
        Assert.Contains("ballNumTxt \"x 9\"", screen);
        Assert.Contains("ballErNumTxt \"额外 + 4个\"", screen);
    }

    [Fact]
    public void WithoutTheContinueTheFailScreenEndsOnCloseAlone()
    {
        UnityEngine.Random.m_fixed = 0.95f; // no ad on the menu
        play("click MainMenuView clickStartMissGame");
        // The last two of the ten touches find no balls and fire nothing.
        shoot(10);
        string played = play("wait 5");
        Assert.DoesNotContain("ad ", played);
        // After ten seconds the countdown is at 0 with only close offered, and closing shows no ad
        // before the menu returns.
        string screen = play("wait 5", "show");
        Assert.Contains("timeNum \"0\"", screen);
        Assert.DoesNotContain("saveBtn", screen);
        Assert.Contains("closeBtn", screen);
        played = play("click FailView clickClose");
        Assert.DoesNotContain("ad ", played);
        Assert.True(Example.m_menu.gameObject.activeSelf);
    }
}
