/// <summary>
/// The player's saved progress and settings.
/// </summary>
public class UserInfo
{
    // The mission reached, from 1.
    public int m_missInd = 1;
    // The best round reached in the endless mode.
    public int m_reEndMax = 0;
    // Vibration on.
    public bool YaoState = true;
}
