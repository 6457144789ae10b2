/// <summary>
/// Possible ad outcomes passed to AdOptions.resultCallback: failed, skipped or finished.
/// </summary>
public enum AdResult
{
    Failed,
    Skipped,
    Finished
}
