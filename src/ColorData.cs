using UnityEngine;

/// <summary>
/// One colour of a palette in AppConst.
/// </summary>
public class ColorData
{
    public Color m_colors;

    public ColorData(float r, float g, float b)
    {
        m_colors = new Color(r, g, b);
    }
}
