/// <summary>
/// Pairs a weapon type with its own SInt level; the int constructor zeroes the level, and the copy
/// constructor copies the level's value.
/// </summary>
public class Weapon
{
    //
    // field(100)
    //
	
	public int Type = 0;
	
    public SInt Level = new SInt();
    

    //
    // constructor(10)
    //
    public Weapon()
    {
    }

    public Weapon(Weapon weapon)
    {
        Type = weapon.Type;
        Level.Set(weapon.Level.Get());
    }

    public Weapon(int type)
    {
        Type = type;
        Level.Set(0);
    }
}
