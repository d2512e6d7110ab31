/// <summary>
/// Distance and honey drops of a run, passed to the popups
/// </summary>
public class RunResult<T1, T2>
{
    /// <summary>
    /// The popups cast their value to RunResult&lt;int, int&gt;.
    /// </summary>
    public T1 Distance;
    public T2 Drops;

    public RunResult(T1 distance, T2 drops)
    {
        Distance = distance;
        Drops = drops;
    }
}
