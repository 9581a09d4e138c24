/*
 * Watches one spawned trap group and ends the round once it is empty. Twice a second checkTrap
 * looks for any trap or strap group that is still active and still flagged as shown; when none is
 * left it cancels its polling and asks GameManager for the next round. Empty arrays are filled
 * from the child components in Start.
 */
using UnityEngine;

public class TrapGroupView : MonoBehaviour
{
    public TrapView[] m_trapObjs;

    public STrapGroupView[] m_strapObjs;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("checkTrap", 0.5f, 0.5f);
        if (m_trapObjs.Length <= 0)
        {
            TrapView[] tmpObj = GetComponentsInChildren<TrapView>();
            m_trapObjs = tmpObj;
        }

        if (m_strapObjs.Length <= 0)
        {
            STrapGroupView[] tmpObj = GetComponentsInChildren<STrapGroupView>();
            m_strapObjs = tmpObj;
        }
    }

    public void startShow()
    {
    }

    void checkTrap()
    {
        bool tmpBool = false;

        for (int i = 0; i < m_trapObjs.Length; i++)
        {
            if (m_trapObjs[i].gameObject.activeSelf && m_trapObjs[i].m_isShow)
            {
                tmpBool = true;
            }
        }

        for (int i = 0; i < m_strapObjs.Length; i++)
        {
            if (m_strapObjs[i].gameObject.activeSelf&& m_strapObjs[i].m_isShow)
            {
                tmpBool = true;
            }
        }

        if (!tmpBool)
        {
            // CancelInvoke stops the repeating check before nextRound, so this group advances the
            // round only once.
            CancelInvoke();
            Util.Singleton<GameManager>.Instance.nextRound();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
