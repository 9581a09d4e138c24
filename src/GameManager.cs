using UnityEngine;

/// <summary>
/// The state of one game (round, balls, whether the continue was used) and the player's progress,
/// which is read back from PlayerPrefs when the manager is made and written by OnPause.
/// </summary>
public class GameManager
{
    public UserInfo m_UserInfo = new UserInfo();
    public int m_roundInd;
    public int m_ballNum;
    public int m_ballErNum;
    public bool m_isSave;
    private int m_missRoundMax = 6;

    public GameManager()
    {
        m_UserInfo.m_missInd = PlayerPrefs.GetInt("missInd", m_UserInfo.m_missInd);
        m_UserInfo.m_reEndMax = PlayerPrefs.GetInt("reEndMax", m_UserInfo.m_reEndMax);
        m_UserInfo.YaoState = PlayerPrefs.GetInt("yaoState", m_UserInfo.YaoState ? 1 : 0) == 1;
    }

    public void initGame(int lv)
    {
        m_roundInd = lv - 1;
        m_ballNum = 0;
        m_ballErNum = 0;
        m_isSave = false;
        MainMenuView.m_this.m_MainGameView.initGameView();
    }

    public void startGame(int lv)
    {
        m_roundInd = lv - 1;
        nextRound();
    }

    /// <summary>
    /// The next round; in the mission mode, clearing its last round wins instead.
    /// </summary>
    public void nextRound()
    {
        MainGameView gameView = MainMenuView.m_this.m_MainGameView;
        if (gameView.m_gameMod == 1 && m_roundInd >= m_missRoundMax)
        {
            gameView.endGameView(true);
            return;
        }

        m_roundInd++;
        gameView.nextRound(m_roundInd);
    }

    /// <summary>
    /// The continue after the fail screen's ad, once a game.
    /// </summary>
    public void reStartGame()
    {
        m_isSave = true;
        MainMenuView.m_this.m_MainGameView.saveGame();
    }

    public void OnPause()
    {
        PlayerPrefs.SetInt("missInd", m_UserInfo.m_missInd);
        PlayerPrefs.SetInt("reEndMax", m_UserInfo.m_reEndMax);
        PlayerPrefs.SetInt("yaoState", m_UserInfo.YaoState ? 1 : 0);
        PlayerPrefs.Save();
    }
}
