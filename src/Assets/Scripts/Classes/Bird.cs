/// <summary>
/// Has the same shape as Animal: one int Type that is defaulted to zero, set directly, or copied.
/// </summary>
public class Bird
{
    //
    // field(100)
    //
    public int Type = 0;

    //
    // constructor(10)
    //
    public Bird()
    {
    }

    public Bird(Bird bird)
    {
        Type = bird.Type;
    }

    public Bird(int type)
    {
        Type = type;
    }
}
