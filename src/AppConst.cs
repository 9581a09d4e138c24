/// <summary>
/// The game's fixed data: colour palettes, the trap group layouts of each tier, and the tips.
/// </summary>
public class AppConst
{
    /// <summary>
    /// Bubble colours: a palette for each round colour index (MainGameView.m_colorInd), a colour for
    /// each trap colour level in it.
    /// </summary>
    public static ColorData[][] m_TrapColors =
    {
        new[] { new ColorData(1f, 0.45f, 0.45f), new ColorData(1f, 0.7f, 0.3f), new ColorData(1f, 0.9f, 0.35f) },
        new[] { new ColorData(0.4f, 0.6f, 1f), new ColorData(0.45f, 0.85f, 1f), new ColorData(0.6f, 0.5f, 1f) },
        new[] { new ColorData(0.4f, 0.85f, 0.5f), new ColorData(0.7f, 0.95f, 0.4f), new ColorData(0.3f, 0.8f, 0.75f) },
    };

    /// <summary>
    /// Bar colours, one for each round colour index, so as long as m_TrapColors.
    /// </summary>
    public static ColorData[] m_STrapColors =
    {
        new ColorData(0.9f, 0.3f, 0.5f), new ColorData(0.2f, 0.4f, 0.9f), new ColorData(0.2f, 0.7f, 0.3f),
    };

    public static ColorData[] m_SplintColors =
    {
        new ColorData(0.95f, 0.95f, 0.95f), new ColorData(0.55f, 0.4f, 0.3f),
    };

    // Mission rounds 1 to 3 take a layout of tier A, 4 and 5 of tier B, the sixth of tier C.
    public static TrapGroupData[] m_trapGroupIdA = { new TrapGroupData("101", 8), new TrapGroupData("102", 10) };
    public static TrapGroupData[] m_trapGroupIdB = { new TrapGroupData("201", 10), new TrapGroupData("202", 12) };
    public static TrapGroupData[] m_trapGroupIdC = { new TrapGroupData("301", 12), new TrapGroupData("302", 15) };
    // Endless rounds take any of these.
    public static TrapGroupData[] m_trapGroupRandId =
    {
        new TrapGroupData("101", 8), new TrapGroupData("202", 12), new TrapGroupData("301", 12),
    };

    public static string[] m_Tips =
    {
        "瞄准气泡发射小球", "击碎横条,气泡就会落下", "针孔气泡一碰就会爆炸", "气泡全部落到平台上就能过关",
    };
}
