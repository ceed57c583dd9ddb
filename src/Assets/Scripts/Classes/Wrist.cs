/// <summary>
/// Holds a wrist type and its own SInt level; the int constructor zeroes the level, and the copy
/// constructor copies the level's value.
/// </summary>
public class Wrist
{
    //
    // field(100)
    //
    public int Type = 0;
    public SInt Level = new SInt();

    //
    // constructor(10)
    //
    public Wrist()
    {
    }

    public Wrist(Wrist wrist)
    {
        Type = wrist.Type;
        Level.Set(wrist.Level.Get());
    }

    public Wrist(int type)
    {
        Type = type;
        Level.Set(0);
    }
}
