// Guarded int against memory editors: the value is never stored as it is, only XOR-ed with a key that changes on every write.
public class SInt
{
	static System.Random keySource = new System.Random();

	int key;
	int encoded;

	public SInt()
	{
		set(0);
	}

	public int get()
	{
		return encoded ^ key;
	}

	public void set(int value)
	{
		key = keySource.Next(int.MinValue, int.MaxValue);
		encoded = value ^ key;
	}

	public int Get()
	{
		return get();
	}

	public void Set(int value)
	{
		set(value);
	}

	public void Add(int value)
	{
		set(get() + value);
	}

	public int Value {
		get { return get(); }
	}

	public override string ToString()
	{
		return get().ToString();
	}

	public static explicit operator int(SInt sint)
	{
		return sint.get();
	}
}
