/// <summary>
/// A pair of values passed as one parameter
/// </summary>
public class ObjectAndFloatType<T1, T2>
{
    public T1 Enumer;
    public T2 Delay;

    public ObjectAndFloatType(T1 enumer, T2 delay)
    {
        Enumer = enumer;
        Delay = delay;
    }
}
