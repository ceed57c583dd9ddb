/// <summary>
/// Holds a rune's code, type, class and level in SInt fields; InitAbilities rerolls only the level,
/// through FrequentFunction.GetRandomValue with bounds 0 and 5.
/// </summary>
public class Rune
{
    //
    // field(100)
    //
    public string Code = null;
    public SInt Type = new SInt();
    public SInt Class = new SInt();
    public SInt Level = new SInt();

    //
    // constructor(10)
    //
    public Rune()
    {
    }

    public Rune(string code, int type, int runeClass, int level)
    {
        Code = code;
        Type.Set(type);
        Class.Set(runeClass);
        Level.Set(level);
    }

    //
    // public method(100)
    //
    public void InitAbilities()
    {
        Level.Set(FrequentFunction.GetRandomValue(0, 5));
    }
}
