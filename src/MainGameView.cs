/*
 * Runs the in-game screen for two modes: mission mode (m_gameMod 1), where a mission is a run of
 * rounds tracked by up to m_misRoundMax progress markers and leftover balls move into an
 * extra-ball pool, and mode 2, which starts with 30 balls and adds a bonus when a round is cleared
 * within its ball count. startGameView sets up the screen, nextRound picks and spawns a random
 * trap group and settles the ball counts, clickShot fires balls and spends the counters, and
 * endGameView closes the session. Ball counts live on the GameManager singleton, which this view
 * reads and writes throughout, and flushBallNum follows each change so the labels match.
 */
using System;
using DG.Tweening;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color32;
using Object = System.Object;
using Random = UnityEngine.Random;


public class MainGameView : MonoBehaviour
{
    /// <summary>
    /// Index into AppConst.m_TrapColors, picked again in nextRound before the trap group is
    /// spawned, so that STrapGroupView.Start on the new group reads the new value.
    /// </summary>
    public static int m_colorInd = 0;
    /// <summary>
    /// Base Euler angles of the gun; Start applies it and clickShot offsets its x and z components
    /// by the aim.
    /// </summary>
    public static Vector3 m_gunStarPos = new Vector3(-25, 0f, 0f);
    public Transform m_Plant;
    public Transform m_ballBg;
    public Transform m_trapBg;
    public Transform m_gunObjBg;
    public Transform m_gunObj;
    public Transform m_gunEfBg;
    public Transform m_effBg;
    /// <summary>
    /// When true, the next shot is a bump ball: it costs no ball, and clickShot copies the flag
    /// onto the spawned BallView and then clears it.
    /// </summary>
    public bool m_isBumpBall = false;
    /// <summary>
    /// m_isREndBall makes shots free and m_isREndBalling marks the 10-second window as running;
    /// clickReEndTool sets both and ReEndStop clears them.
    /// </summary>
    public bool m_isREndBall = false;
    public bool m_isREndBalling = false;
    public Image m_rEndImg;
    public Text m_rEndTImeTxt;
    public Text m_ballNumTxt;
    public Text m_ballErNumTxt;
    public Text m_ballDrNumTxt;
    public BoxView m_ballBox;
    public BoxView m_ballErBox;
    public FailView m_FailView;
    public WinView m_WinView;
    public bool m_isEnd;
    /// <summary>
    /// Table (1 to 4) and index of the last trap group picked in nextRound; the index is compared
    /// with the next pick so the same group is not drawn twice in a row.
    /// </summary>
    private int m_trapTp = -1;
    private int m_trapInd = -1;
    /// <summary>
    /// Shots this round that cost a ball; nextRound compares it with m_ditNum for the mode 2 bonus
    /// and then resets it.
    /// </summary>
    public int m_shotNum = 0;
    public int m_modTp = 1;

    public Transform m_missBg;
    public Text m_missSTxt;
    public Text m_missETxt;
    /// <summary>
    /// Zero-based round within the current mission, -1 until the first nextRound, which uses that
    /// to skip the carry-over tip; m_misRoundMax is the number of markers in m_missValImgs.
    /// </summary>
    private int m_misRoundInd = -1;
    private int m_misRoundMax = 6;
    public Image[] m_missValImgs;

    public Text m_rEndTxt;
    
    public Transform m_tzBg;
    public Text m_tzTxt;

    public Transform m_bToolAdBg;
    private bool m_bTooltp = false;
    public Transform m_eToolAdBg;
    private bool m_eTooltp = false;
    public int m_gameMod = 1; //1 任务;2:无限球
    /// <summary>
    /// Mode 2 target counts, both copied from the round's data.m_ballnum at the end of nextRound;
    /// m_ditLostNum is shown in the label and m_ditNum decides the next round's bonus.
    /// </summary>
    public int m_ditLostNum = 10;
    public int m_ditNum = 10;

    // Use this for initialization
    void Start()
    {
        m_gunObj.localRotation = Quaternion.Euler(m_gunStarPos);
    }

    /// <summary>
    /// Resets mission progress, trap history and tool flags and hides every progress marker; a new
    /// mission relies on this so that the first nextRound sees m_misRoundInd at -1.
    /// </summary>
    public void initGameView()
    {
        m_misRoundInd = -1;
        m_misRoundMax = 6;
        m_trapTp = -1;
        m_trapInd = -1;
        m_isBumpBall = false;
        m_isREndBall = false;
        m_isREndBalling = false;
        m_rEndImg.gameObject.SetActive(false);
        for (int i = 0; i < m_misRoundMax; i++)
        {
            m_missValImgs[i].gameObject.SetActive(false);
        }
    }

    public void startGameView(int mod, int lv)
    {
        MainMenuView.m_isFirst = false;
        m_isEnd = false;
        // Set before the first round runs, which reads it.
        m_gameMod = mod;
        Util.Singleton<GameManager>.Instance.startGame(1);
        if (mod == 1)
        {
            m_ballNumTxt.gameObject.SetActive(true);
            m_ballErNumTxt.gameObject.SetActive(true);
            m_ballDrNumTxt.gameObject.SetActive(false);
            m_missBg.gameObject.SetActive(true);
            m_tzBg.gameObject.SetActive(false);
            // The mission label shows the current mission index and the next one, so index 4 shows
            // 4 and 5.
            m_missSTxt.text = Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd + "";
            m_missETxt.text = (Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd + 1) + "";
        }
        else
        {
            m_ballNumTxt.gameObject.SetActive(true);
            m_ballErNumTxt.gameObject.SetActive(false);
            m_ballDrNumTxt.gameObject.SetActive(true);
            m_tzBg.gameObject.SetActive(true);
            m_missBg.gameObject.SetActive(false);
        }

        if (m_gameMod == 1)
        {
        }
        else
        {
            // Mode 2 begins with 30 balls; mission mode takes its count from each round's data in
            // nextRound.
            Util.Singleton<GameManager>.Instance.m_ballNum = 30;
        }

        transform.gameObject.SetActive(true);
        // The extra-ball pool starts empty each session and grows only from leftovers carried over
        // in mission mode.
        Util.Singleton<GameManager>.Instance.m_ballErNum = 0;
        flushJind();
        flushBallNum();
        AudioManager.PlayBGM("gamebg");
    }

    /// <summary>
    /// Continues after a failure: grants 5 balls and hides the fail view without touching the round
    /// or the trap group.
    /// </summary>
    public void saveGame()
    {
        Util.Singleton<GameManager>.Instance.m_ballNum = 5;
        m_FailView.gameObject.SetActive(false);
        flushBallNum();
    }

    public void endGameView(bool isWin)
    {
        AudioManager.StopBGM();
        removeAllChild(m_trapBg);
        removeAllChild(m_ballBg);
        // A win while the win view is already open does nothing, and m_isEnd keeps the mission
        // counter from being incremented twice.
        if (isWin && !m_WinView.gameObject.activeSelf)
        {
            if (m_FailView.gameObject.activeSelf)
            {
                m_FailView.gameObject.SetActive(false);
            }

            if (m_gameMod == 1)
            {
                if (m_isEnd)
                {
                    return;
                }

                m_isEnd = true;
                AudioManager.PlayEffectAudio("win", false, false);
                Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd++;
                m_WinView.gameObject.SetActive(true);
                m_WinView.showEf();
                // On a win every progress marker is shown with game_gk_03, the sprite flushJind
                // gives to finished rounds.
                for (int i = 0; i < m_misRoundMax; i++)
                {
                    m_missValImgs[i].gameObject.SetActive(true);
                    m_missValImgs[i].sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_gk_03");
                }
            }
            else
            {
            }

            Util.Singleton<GameManager>.Instance.OnPause();
        }
        else if (!isWin)
        {
            m_FailView.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// In mission mode the marker for the current round gets game_gk_04 and the one before it
    /// game_gk_03: for m_misRoundInd 2, marker 1 turns to game_gk_03 and marker 2 is shown with
    /// game_gk_04, while at 6 only marker 5 changes because the index has reached m_misRoundMax.
    /// Mode 2 shows the round number from GameManager instead.
    /// </summary>
    private void flushJind()
    {
        if (m_gameMod == 1)
        {
            if (m_misRoundInd <= 0)
            {
                m_missValImgs[0].gameObject.SetActive(true);
                m_missValImgs[0].sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_gk_04");
            }
            else
            {
                m_missValImgs[(m_misRoundInd - 1)].sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_gk_03");
                if (m_misRoundInd < m_misRoundMax)
                {
                    m_missValImgs[m_misRoundInd].gameObject.SetActive(true);
                    m_missValImgs[m_misRoundInd].sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/game_gk_04");
                }
            }
        }
        else
        {
            m_rEndTxt.text = "关卡:" + Util.Singleton<GameManager>.Instance.m_roundInd;
        }
    }

    /// <summary>
    /// Sets up a round: clears effects and balls, picks colours, chooses and spawns a trap group,
    /// settles the ball counts for the mode and refreshes the labels. m_shotNum and m_ditNum still
    /// hold the previous round's values when the mode 2 bonus is checked and are reset only at the
    /// end.
    /// </summary>
    public void nextRound(int ind)
    {
        if (m_FailView.gameObject.activeSelf)
        {
            m_FailView.gameObject.SetActive(false);
        }

        // Colour indices are set before addTrapGroup so the new group's Start methods tint with
        // them.
        m_colorInd = (int)(Random.value * AppConst.m_TrapColors.Length);
        SplintView.m_ind = (int)(Random.value * AppConst.m_SplintColors.Length);
        removeAllChild(m_effBg);
        removeAllChild(m_ballBg);
        TrapGroupData data = AppConst.m_trapGroupRandId[0];
        // Mission mode draws from a table chosen by round: rounds 1 to 3 use table A, rounds 4 and
        // 5 table B, later rounds table C.
        if (m_gameMod == 1)
        {
            if (Util.Singleton<GameManager>.Instance.m_roundInd <= 3)
            {
                int tmpInd = (int)(Random.value * AppConst.m_trapGroupIdA.Length);
                // If the pick equals the last index, step down by one, or use 1 when that would go
                // below zero; a last index of 0 and a new pick of 0 gives 1. The last index may
                // come from a different table.
                if (tmpInd == m_trapInd)
                {
                    tmpInd -= 1;
                    if (tmpInd < 0)
                    {
                        tmpInd = 1;
                    }
                }

                data = AppConst.m_trapGroupIdA[tmpInd];
                m_trapTp = 1;
                m_trapInd = tmpInd;
            }
            else if (Util.Singleton<GameManager>.Instance.m_roundInd <= 5)
            {
                int tmpInd = (int)(Random.value * AppConst.m_trapGroupIdB.Length);
                if (tmpInd == m_trapInd)
                {
                    tmpInd -= 1;
                    if (tmpInd < 0)
                    {
                        tmpInd = 1;
                    }
                }

                data = AppConst.m_trapGroupIdB[tmpInd];
                m_trapTp = 2;
                m_trapInd = tmpInd;
            }
            else
            {
                int tmpInd = (int)(Random.value * AppConst.m_trapGroupIdC.Length);
                if (tmpInd == m_trapInd)
                {
                    tmpInd -= 1;
                    if (tmpInd < 0)
                    {
                        tmpInd = 1;
                    }
                }

                data = AppConst.m_trapGroupIdC[tmpInd];
                m_trapTp = 3;
                m_trapInd = tmpInd;
            }
        }
        else
        {
            int tmpInd = (int)(Random.value * AppConst.m_trapGroupRandId.Length);
            if (tmpInd == m_trapInd)
            {
                tmpInd -= 1;
                if (tmpInd < 0)
                {
                    tmpInd = 1;
                }
            }

            data = AppConst.m_trapGroupRandId[tmpInd];
            m_trapTp = 4;
            m_trapInd = tmpInd;

            // A new best endless round is stored on the user info, followed by a
            // GameManager.OnPause call.
            if (Util.Singleton<GameManager>.Instance.m_UserInfo.m_reEndMax < Util.Singleton<GameManager>.Instance.m_roundInd)
            {
                Util.Singleton<GameManager>.Instance.m_UserInfo.m_reEndMax = Util.Singleton<GameManager>.Instance.m_roundInd;
                Util.Singleton<GameManager>.Instance.OnPause();
            }
        }

        string id = data.m_id;
        addTrapGroup(id);

        if (Util.Singleton<GameManager>.Instance.m_ballNum > 0)
        {
            // The random tip shows only while balls remain from the previous round, before the
            // count is reset below.
            int tmpInd = (int)(Random.value * AppConst.m_Tips.Length);
            TipsDialogView.showTipsEf(AppConst.m_Tips[tmpInd], m_effBg);
        }

        if (m_gameMod == 1)
        {
            // Leftover balls move into the extra pool, so 3 left with 2 extra gives 5 extra, and
            // the round then starts with data.m_ballnum.
            Util.Singleton<GameManager>.Instance.m_ballErNum += Util.Singleton<GameManager>.Instance.m_ballNum;
            if (Util.Singleton<GameManager>.Instance.m_ballNum > 0 && m_misRoundInd >= 0)
            {
                TipsDialogView.showTips("+" + Util.Singleton<GameManager>.Instance.m_ballNum, m_effBg);
            }

            Util.Singleton<GameManager>.Instance.m_ballNum = data.m_ballnum;
            // Advancing the index before flushJind lights the marker for the new round; the first
            // call takes it from -1 to 0.
            m_misRoundInd++;
            flushJind();
        }
        else
        {
            // Bonus when the previous round was cleared within its ball count: with m_ditNum 10
            // and 8 shots, (int)(10 * 0.6) adds 6 balls.
            if (m_shotNum <= m_ditNum)
            {
                if (Util.Singleton<GameManager>.Instance.m_ballNum > 0)
                {
                    TipsDialogView.showTips("+" + (int)(m_ditNum * 0.6), m_effBg);
                }

                Util.Singleton<GameManager>.Instance.m_ballNum += (int)(m_ditNum * 0.6);
            }

            flushJind();
        }

        m_shotNum = 0;
        m_ditNum = data.m_ballnum;
        m_ditLostNum = data.m_ballnum;
        flushBallNum();
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so indexing by i stays valid while the
    /// loop runs.
    /// </summary>
    private void removeAllChild(Transform tran)
    {
        var count = tran.childCount;
        for (int i = 0; i < count; i++)
        {
            if (tran.GetChild(i).transform != null)
            {
                Destroy(tran.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Replaces any trap group with a new instance of the prefab TrapGroup_ plus the id, placed at
    /// the origin of m_trapBg with unit scale.
    /// </summary>
    private void addTrapGroup(string ind)
    {
        removeAllChild(m_trapBg);
        GameObject tmpG = Instantiate(ResourcesLoad.Load<GameObject>(("Prefab/MainGame/TrapGroup_" + ind)));
        tmpG.transform.SetParent(m_trapBg);
        tmpG.transform.localPosition = new Vector3(0, 0, 0);
        tmpG.transform.localScale = new Vector3(1, 1, 1);
    }


    // Update is called once per frame
    void Update()
    {
        // The fill drains from 1 to 0 over 10 seconds, so ten times its value is the time left; a
        // fill of 0.45 shows 4.5s.
        if (m_isREndBalling)
        {
            m_rEndTImeTxt.text = (m_rEndImg.fillAmount * 10).ToString("F1") + "s";
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            clickBack();
        }
    }

    /// <summary>
    /// Writes the GameManager ball counts into the labels and box views; mission mode shows the
    /// extra pool, mode 2 the target from m_ditLostNum.
    /// </summary>
    private void flushBallNum()
    {
        m_ballNumTxt.text = "x " + Util.Singleton<GameManager>.Instance.m_ballNum;
        if (m_gameMod == 1)
        {
            m_ballErNumTxt.text = "额外 +\n" + Util.Singleton<GameManager>.Instance.m_ballErNum + "个";
        }
        else
        {
            m_ballDrNumTxt.text = m_ditLostNum + "个球内通关\n赢得奖励";
        }

        m_ballBox.showNum(Util.Singleton<GameManager>.Instance.m_ballNum);
        m_ballErBox.showNum(Util.Singleton<GameManager>.Instance.m_ballErNum);
    }


    /// <summary>
    /// Opens the fail view only when no balls are left.
    /// </summary>
    private void gameFail()
    {
        if (Util.Singleton<GameManager>.Instance.m_ballNum <= 0)
        {
            m_FailView.showView();
        }
    }

    /// <summary>
    /// Fires a shot aimed by the pointer: its offset from the screen centre turns the gun and sets
    /// the ball's force. A click at the right edge gives bodyMoveX 20 and one at the top bodyMoveY
    /// 30, turning the gun to (-55, 0, 20); a centre click keeps the start angle and pushes with
    /// (0, 4380, 35000). With no balls left nothing happens.
    /// </summary>
    public void clickShot()
    {
        if (Util.Singleton<GameManager>.Instance.m_ballNum <= 0)
        {
            return;
        }

        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        Vector3 mousePos = Input.mousePosition;
        float shootX = mousePos.x - screenWidth / 2;
        float shootY = mousePos.y - screenHeight / 2;
        float startXPos = 0.03f;
        float startYPos = 0f;
        float startHeight = 6f;
        float bodyMoveX = (shootX / (screenWidth / 2f)) * 20;
        float bodyMoveY = (shootY / (screenHeight / 2f)) * 30;
        Vector3 tmpPos = new Vector3(m_gunStarPos.x - bodyMoveY, m_gunStarPos.y, m_gunStarPos.z + bodyMoveX);
        m_gunObj.localRotation = Quaternion.Euler(tmpPos);

        GameObject tmpGballfF = Instantiate(ResourcesLoad.Load<GameObject>("Mesh_Object/Mesh_Prefab/ball_01"));
        tmpGballfF.transform.SetParent(m_ballBg);
        tmpGballfF.transform.localPosition = new Vector3(0, 0, 0);
        tmpGballfF.GetComponentsInChildren<Rigidbody>()[0].AddRelativeForce(
            transform.TransformDirection(new Vector3(
                (startYPos + bodyMoveX) * 600,
                (startHeight + bodyMoveY) * 730,
                35000f
            )));
        // The bump flag is copied onto the ball before it is cleared below.
        tmpGballfF.GetComponentsInChildren<BallView>()[0].m_isBumpBall = m_isBumpBall;

        // Bump shots and shots during the free-shot window cost no ball and do not count toward
        // m_shotNum; they play effect 02 instead of 01.
        if (m_isBumpBall || m_isREndBall)
        {
            m_isBumpBall = false;
            removeAllChild(m_gunEfBg);
            GameObject tmpG = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Battery_Effect_02"));
            tmpG.transform.SetParent(m_gunEfBg);
            tmpG.transform.localPosition = Vector3.zero;
            tmpG.transform.localScale = Vector3.one;
        }
        else
        {
            m_shotNum++;
            Util.Singleton<GameManager>.Instance.m_ballNum--;
            removeAllChild(m_gunEfBg);
            GameObject tmpG = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Battery_Effect_01"));
            tmpG.transform.SetParent(m_gunEfBg);
            tmpG.transform.localPosition = Vector3.zero;
            tmpG.transform.localScale = Vector3.one;
        }
        

        // Every shot also spends one extra ball while any remain, launching a second ball with a
        // higher arc (startHeight + 1, factor 750).
        if (Util.Singleton<GameManager>.Instance.m_ballErNum > 0)
        {
            Util.Singleton<GameManager>.Instance.m_ballErNum--;


            GameObject tmpGbal = Instantiate(ResourcesLoad.Load<GameObject>("Mesh_Object/Mesh_Prefab/ball_02"));
            tmpGbal.transform.SetParent(m_ballBg);
            tmpGbal.transform.localPosition = new Vector3(0, 0, 0);
            tmpGbal.GetComponentsInChildren<Rigidbody>()[0].AddRelativeForce(
                transform.TransformDirection(new Vector3(
                    (startYPos + bodyMoveX) * 600,
                    (startHeight + 1 + bodyMoveY) * 750,
                    35000f
                )));
        }

        flushBallNum();

        // Recoil: the gun base kicks back for 0.1 s and returns over 0.3 s, while the gun itself
        // shifts along z on the same timing.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(m_gunObjBg.DOLocalMove(new Vector3(0f, -0.2f, -0.4f), 0.1f));
        mySequence.Append(m_gunObjBg.DOLocalMove(new Vector3(0f, 00f, 0.0f), 0.3f));
        ControlsBase<AndroidControl>.Instance.PlayShock(50);

        Sequence mySequence2 = DOTween.Sequence();
        mySequence2.Append(m_gunObj.DOLocalMove(new Vector3(0f, 0.005f, 0.013f), 0.1f));
        mySequence2.Append(m_gunObj.DOLocalMove(new Vector3(0f, 0.005f, 0.018f), 0.3f));
        AudioManager.PlayEffectAudio("shoot", false, false);

        // Once the last ball is spent, the fail view opens at once.
        if (Util.Singleton<GameManager>.Instance.m_ballNum <= 0)
        {
            flushBallNum();
            gameFail();
        }
    }

    /// <summary>
    /// Leaves the game: clears traps and balls, hides this view and rebuilds the menu through
    /// MainMenuView.m_this, which the menu's Start sets.
    /// </summary>
    public void clickBack()
    {
        removeAllChild(m_trapBg);
        removeAllChild(m_ballBg);
        transform.gameObject.SetActive(false);
        MainMenuView.m_this.initView();
    }

    /// <summary>
    /// The first callback given to ShowClickAd arms the next shot as a bump ball and plays a tip
    /// animation.
    /// </summary>
    public void clickBumpTool()
    {
        ControlsBase<AdControl>.Instance.ShowClickAd("4", () =>
        {
            m_isBumpBall = true;
            GameObject tmpG = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Tips_BOOM_Ani"));
            tmpG.transform.SetParent(m_effBg);
            tmpG.transform.localPosition = new Vector3(0, 0, 0);
            tmpG.transform.localScale = new Vector3(1, 1, 1);
        }, () =>
        {
        }, () => { });
    }

    /// <summary>
    /// Starts a 10-second window of free shots from the ad callback and ignores the tool while a
    /// window runs. The fill tween and the ReEndStop invoke share the 10-second length, and Update
    /// turns the fill into the countdown text.
    /// </summary>
    public void clickReEndTool()
    {
        if (m_isREndBalling)
        {
            return;
        }

        ControlsBase<AdControl>.Instance.ShowClickAd("4", () =>
        {
            m_isREndBalling = true;
            m_isREndBall = true;
            // Any pending ReEndStop is cancelled first so only one stop is scheduled.
            CancelInvoke("ReEndStop");
            Invoke("ReEndStop", 10);
            m_rEndImg.gameObject.SetActive(true);
            m_rEndImg.fillAmount = 1f;
            m_rEndImg.DOFillAmount(0, 10f).SetEase(Ease.Linear);
            GameObject tmpG = Instantiate(ResourcesLoad.Load<GameObject>("Effect_Prefab/Prefab/Tips_Infinite_Ani"));
            tmpG.transform.SetParent(m_effBg);
            tmpG.transform.localPosition = new Vector3(0, 0, 0);
            tmpG.transform.localScale = new Vector3(1, 1, 1);
        }, () =>
        {
        }, () => { });
    }

    /// <summary>
    /// Ends the free-shot window when the Invoke from clickReEndTool fires.
    /// </summary>
    private void ReEndStop()
    {
        m_isREndBalling = false;
        m_isREndBall = false;
        m_rEndImg.gameObject.SetActive(false);
    }
}
