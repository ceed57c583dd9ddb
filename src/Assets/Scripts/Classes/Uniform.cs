/// <summary>
/// Wraps a single int Type; constructors leave it zero, set it, or copy another uniform's.
/// </summary>
public class Uniform
{
    //
    // field(100)
    //
    public int Type = 0;

    //
    // constructor(10)
    //
    public Uniform()
    {
    }
    public Uniform(Uniform uniform)
    {
        Type = uniform.Type;
    }
    public Uniform(int type)
    {
        Type = type;
    }
}
