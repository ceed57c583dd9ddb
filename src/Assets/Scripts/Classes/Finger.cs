/// <summary>
/// Holds a finger type and its own SInt level; the int constructor zeroes the level, and the copy
/// constructor copies the level's value.
/// </summary>
public class Finger
{
    //
    // field(100)
    //
    public int Type = 0;
    public SInt Level = new SInt();

    //
    // constructor(10)
    //
    public Finger()
    {
    }

    public Finger(Finger finger)
    {
        Type = finger.Type;
        Level.Set(finger.Level.Get());
    }

    public Finger(int type)
    {
        Type = type;
        Level.Set(0);
    }
}
