/// <summary>
/// A trap group layout: its prefab id (Prefab/MainGame/TrapGroup_ID) and the balls it gives.
/// </summary>
public class TrapGroupData
{
    public string m_id;
    public int m_ballnum;

    public TrapGroupData(string id, int ballnum)
    {
        m_id = id;
        m_ballnum = ballnum;
    }
}
