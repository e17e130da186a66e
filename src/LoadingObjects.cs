/// <summary>
/// Counts the objects loaded into its area in no: those named objectName inside this trigger,
/// counted as WoodDroped counts them.
/// </summary>
public class LoadingObjects : WoodDroped
{
}
