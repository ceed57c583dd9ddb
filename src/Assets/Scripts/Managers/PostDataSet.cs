// One "param=value" pair of a server request or of the local save, packed by Mng_Encryption.GetHash.
public class PostDataSet
{
	public string param;
	public string value;

	public PostDataSet(string param, string value)
	{
		this.param = param;
		this.value = value;
	}
}
