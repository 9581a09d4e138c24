/*
 * Runs the defeat panel in two timed phases. showView shows the effect layer, shrinks m_efSp from
 * scale 10 to 0.1 over five seconds with DOTween, and then Invoke calls showVEnd. showVEnd swaps
 * to the UI layer, plays the fail sound and writes the level label. When GameManager's m_isSave is
 * set, only the close button appears and an ad may play; otherwise saving is offered for five
 * seconds with a filling bar and a digit countdown, until timeEnd swaps it for close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FailView : MonoBehaviour {
	public Transform m_saveBtn;
	public Transform m_closeBtn;
	public Image m_timeImg;
	public Transform m_efBg;
	public Transform m_uiBg;
	public Image m_efSp;
	public Text m_lvNum;
	public Text m_timeNum;
	// Use this for initialization
	void Start () {
		
	}
	public void showView(){
        this.gameObject.SetActive(true);
        m_uiBg.gameObject.SetActive(false);
        m_efBg.gameObject.SetActive(true);
        m_efSp.transform.localScale = new Vector3(10, 10, 10);
        m_efSp.transform.DOScale(0.1f, 5f).SetEase(Ease.Linear);
        Invoke("showVEnd", 5f);
    }
    private void showVEnd(){
        m_uiBg.gameObject.SetActive(true);
        m_efBg.gameObject.SetActive(false);
        if (Util.Singleton<GameManager>.Instance.m_isSave)
        {
            m_saveBtn.gameObject.SetActive(false);
            m_closeBtn.gameObject.SetActive(true);
            // r is usually 0–9, and r <= 8 passes for nine of those ten values, so the ad shows
            // about nine times in ten.
            int r = (int)(Random.value * 10);
            if(r <= 8){
	            ControlsBase<AdControl>.Instance.ShowAd("2", ()=>{
	            }, ()=>{
	            });
        	}
        }
        else
        {
            m_saveBtn.gameObject.SetActive(true);
            m_closeBtn.gameObject.SetActive(false);
            // The invoke, the bar fill and the five one-second digits all last five seconds, so
            // the save offer ends as the countdown reaches 0.
            Invoke("timeEnd", 5f);
            m_timeImg.fillAmount = 0;
            m_timeImg.DOFillAmount(1f, 5f);
            Sequence mySequence = DOTween.Sequence();
            // The countdown starts at 5 and shows 4 down to 0, one digit a second.
            m_timeNum.text = "5";
            mySequence.Append(m_timeNum.DOText("4", 1f));
            mySequence.Append(m_timeNum.DOText("3", 1f));
            mySequence.Append(m_timeNum.DOText("2", 1f));
            mySequence.Append(m_timeNum.DOText("1", 1f));
            mySequence.Append(m_timeNum.DOText("0", 1f));
        }
        AudioManager.PlayEffectAudio("fail", false, false);
        // Mode 1 labels the level from the user's m_missInd; every other mode uses GameManager's
        // m_roundInd.
        if (MainMenuView.m_this.m_MainGameView.m_gameMod == 1)
        {
             m_lvNum.text = "第" + Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd + "关";
        }
        else
        {
              m_lvNum.text = "第" + Util.Singleton<GameManager>.Instance.m_roundInd + "关";
        }
    }
    private void timeEnd()
    {
        m_saveBtn.gameObject.SetActive(false);
        m_closeBtn.gameObject.SetActive(true);
    }
    // Hidden before its end comes (the last ball cleared the round, or the game was won), the panel
    // drops its pending end; showView starts it again.
    void OnDisable () {
        // Cancels every pending Invoke on this component, both showVEnd and timeEnd.
        CancelInvoke();
    }
    private void showEnd()
    {
        
    }
    
    // Update is called once per frame
    void Update () {
		
	}
    public void clickSave()
    {
        // Only the first callback acts, restarting the game; the other two are empty.
        ControlsBase<AdControl>.Instance.ShowClickAd("3", ()=>{
            	Util.Singleton<GameManager>.Instance.reStartGame();
	        }, ()=>{
	        }, ()=>{
	        });
    }
    public void clickClose()
    {
        AudioManager.PlayEffectAudio("button_press", false, false);
        this.gameObject.SetActive(false);
        // After the panel hides itself, MainMenuView.initView returns the player to the menu.
        MainMenuView.m_this.initView();
	    
    }
}
