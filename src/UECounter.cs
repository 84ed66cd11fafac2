/// <summary>
/// Accumulates a uint count toward period. While pause is set, IncCounter and DecCounter leave it
/// unchanged. IncCounter reports whether the count has reached period, and DecCounter floors at
/// zero instead of wrapping below it.
/// </summary>
public class UECounter
{
	public uint counter { get; set;}
	public uint period { get; set;}
    public bool pause { get; set; }

    public bool IsFull()
    {
        return counter >= period;
    }

    public void Reset(bool full = false)
    {
        counter = full ? period : 0;
    }

    public bool IncCounter(uint cnt)
    {
        if (!pause)
        {
            counter += cnt;
        }
        return IsFull();
    }

    public void DecCounter(uint cnt)
    {
        if (pause)
        {
            return;
        }
        if (counter <= cnt)
        {
            counter = 0;
        }
        else
        {
            counter -= cnt;
        }
    }
}
