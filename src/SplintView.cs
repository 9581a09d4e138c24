using UnityEngine;

/// <summary>
/// Colours the splint with the palette index MainGameView sets each round.
/// </summary>
public class SplintView : MonoBehaviour
{
    public static int m_ind = 0;
    // Use this for initialization
    void Start()
    {
        reView();
    }

   private void reView()
    {
        MeshRenderer tmpMesh = GetComponent<MeshRenderer>();
        tmpMesh.material.color = AppConst.m_SplintColors[m_ind].m_colors;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
