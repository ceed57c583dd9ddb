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

    public Rune(string code, int type, int TmpClass, int TmpLevel)
    {
        Code = code;
        Type.Set(type);
        Class.Set(TmpClass);
        Level.Set(TmpLevel);
    }

    //
    // public method(100)
    //
    public void InitAbilities()
    {
        Level.Set(FrequentFunction.GetRandomValue(0, 5));
    }
}
