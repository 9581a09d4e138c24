using UnityEngine;

/// <summary>
/// A bubble of a trap group. It takes the round's colour at its colour level; a static bubble is held in
/// place until a ball frees it.
/// </summary>
public class TrapView : MonoBehaviour
{
    public int m_colorLv;
    // True until the bubble is gone (on the platform, or a burst pin bubble).
    public bool m_isShow = true;
    public bool m_isStatic;

    // Use this for initialization
    void Start()
    {
        GetComponent<MeshRenderer>().material.color = AppConst.m_TrapColors[MainGameView.m_colorInd][m_colorLv].m_colors;
        if (m_isStatic)
        {
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
    }
}
