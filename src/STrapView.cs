using UnityEngine;

/// <summary>
/// Static pieces get a lighter mass of 0.2 so they are easier to knock off.
/// </summary>
public class STrapView : MonoBehaviour
{
    public STrapGroupView m_STrapGroupView;
    public bool m_isStatic;

    // Use this for initialization
    void Start()
    {
        if (m_isStatic)
        {
            GetComponent<Rigidbody>().mass = 0.2f;
        }
        else
        {
            GetComponent<Rigidbody>().mass = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
