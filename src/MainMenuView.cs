/*
 * Drives the main menu: it shows the best mission and best endless round, swaps in a random theme,
 * resets the game state and starts either mode on MainGameView. initView also runs when a game
 * ends, reached through the static m_this, and after the first game it rolls for an ad that passes
 * about six times in ten. Escape hands the back action to the Android side.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenuView : MonoBehaviour
{
    /// <summary>
    /// Set in Start; MainGameView.clickBack uses it to return to the menu.
    /// </summary>
    public static MainMenuView m_this;
    public static bool m_isFirst = true;
    public MainGameView m_MainGameView;
    public Image m_sharkBtn;

    public Text m_missTxt;
    public Text m_rEndTxt;
    public Transform m_themeBg;
    public Transform m_themeObj;
    public int m_themeInd;
    // Use this for initialization
    void Start()
    {
        m_this = this;
        initView();
    }

    public void nextMiss()
    {
        Util.Singleton<GameManager>.Instance.initGame(1);
        m_MainGameView.startGameView(1, 1);
    }

    public void initView()
    {
        gameObject.SetActive(true);
        m_missTxt.text = "最佳:第" + Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd + "关";
        m_rEndTxt.text = "最佳:第" + Util.Singleton<GameManager>.Instance.m_UserInfo.m_reEndMax + "关";
        // (int)(Random.value * 2) + 1 is 1 for values below 0.5 and 2 above, and the theme prefab
        // is rebuilt only when that number changes.
        int tmpInd = (int)(Random.value * 2)+1;
        if (m_themeInd != tmpInd)
        {
            if (m_themeObj != null)
            {
                // Detaching before Destroy takes the old theme out of m_themeBg at once, since
                // Destroy finishes only at the end of the frame.
                m_themeObj.parent = null;
                Destroy(m_themeObj.gameObject);
                m_themeObj = null;
            }
            m_themeInd = tmpInd;
            GameObject tmpG = Instantiate(ResourcesLoad.Load<GameObject>(("Prefab/Theme" + m_themeInd)));
            tmpG.transform.SetParent(m_themeBg);
            tmpG.transform.localPosition = new Vector3(0, 0, 0);
            tmpG.transform.localScale = new Vector3(1, 1, 1);
            m_themeObj = tmpG.transform;
        }

        m_MainGameView.gameObject.SetActive(false);
        Util.Singleton<GameManager>.Instance.initGame(1);
        // The effect layer stays hidden on the menu, and the start buttons show it again.
        m_MainGameView.m_effBg.gameObject.SetActive(false);
        AudioManager.PlayBGM("bgm");
        // startGameView clears m_isFirst, so the ad roll happens only after returning from a game;
        // values 0 to 5 out of 0 to 9 pass.
        if (!m_isFirst)
        {
            int adInd = (int)(Random.value * 10);
            if (adInd <= 5)
            {
                ControlsBase<AdControl>.Instance.ShowAd("5", () =>
                {
                }, () =>
                {
                });
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ControlsBase<AndroidControl>.Instance.CallAndroidFunc("doback", string.Empty, () =>
                {
                }, () =>
                {
                });
        }
    }

    /// <summary>
    /// Toggles the shake button, and when showing it picks its sprite from the stored YaoState.
    /// </summary>
    public void clickSysBtn()
    {
        AudioManager.PlayEffectAudio("button_press", false, false);
        if (m_sharkBtn.gameObject.activeSelf)
        {
            m_sharkBtn.gameObject.SetActive(false);
        }
        else
        {
            if (Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState)
            {
                m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_zd_01");
            }
            else
            {
                m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_zd_02");
            }

            m_sharkBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Flips YaoState, updates the sprite to match and then calls GameManager.OnPause.
    /// </summary>
    public void clickSharkBtn()
    {
        if (Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState)
        {
            Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState = false;
            m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_zd_02");
        }
        else
        {
            Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState = true;
            m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_zd_01");
        }

        Util.Singleton<GameManager>.Instance.OnPause();
    }

    public void clickStartMissGame()
    {
        AudioManager.PlayEffectAudio("button_press", false, false);
        gameObject.SetActive(false);
        m_MainGameView.startGameView(1, 1);
        m_MainGameView.m_effBg.gameObject.SetActive(true);
    }

    public void clickStartREndGame()
    {
         AudioManager.PlayEffectAudio("button_press", false, false);
        gameObject.SetActive(false);
        m_MainGameView.startGameView(2, 1);
        m_MainGameView.m_effBg.gameObject.SetActive(true);
    }
}
