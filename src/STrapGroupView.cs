/*
 * Groups linked trap pieces and tints every piece and body with the colour at
 * MainGameView.m_colorInd in AppConst.m_STrapColors. bump marks the group gone one second later,
 * and m_isShow is the flag TrapGroupView polls to know whether the group still counts.
 */
using UnityEngine;

public class STrapGroupView : MonoBehaviour
{
    public STrapView[] m_trapObjs;
    public Rigidbody[] m_bodys;
    public int m_colorLv;
    public bool m_isShow = true;
    // Use this for initialization
    void Start()
    {
        int colorInd = MainGameView.m_colorInd;
        for (int i = 0; i < m_trapObjs.Length; i++)
        {
            MeshRenderer tmpMesh = m_trapObjs[i].GetComponent<MeshRenderer>();
            tmpMesh.material.color = AppConst.m_STrapColors[colorInd].m_colors;
        }
        for (int i = 0; i < m_bodys.Length; i++)
        {
            MeshRenderer tmpMesh = m_bodys[i].GetComponent<MeshRenderer>();
            tmpMesh.material.color = AppConst.m_STrapColors[colorInd].m_colors;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void bump()
    {
        Invoke("disObj",1f);
    }

    void disObj()
    {
        m_isShow = false;
    }
}
