/// <summary>
/// Data-only record of two float fields, a parameterless callback and a repeat flag.
/// </summary>
public class TimerInfo {
    public float duration = 0.0f;
    public float remaining = 0.0f;
    public TimerCallback function;
    public bool repeating = false;

    public delegate void TimerCallback();
}
