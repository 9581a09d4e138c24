/// <summary>
/// The controls that reach the phone (Android, ads): one instance each, made when first asked for.
/// </summary>
public class ControlsBase<T> : Util.Singleton<T> where T : class, new()
{
}
