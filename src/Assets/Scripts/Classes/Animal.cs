/// <summary>
/// Holds one int animal type; constructors leave it zero, set it, or copy another animal's.
/// </summary>
public class Animal
{
    //
    // field(100)
    //
    public int Type;
    //
    // constructor(10)
    //
    public Animal()
    {
    }
    public Animal(Animal animal)
    {
        Type = animal.Type;
    }
    public Animal(int type)
    {
        Type = type;
    }
}
