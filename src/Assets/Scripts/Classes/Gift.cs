/// <summary>
/// Plain gift data: type, count, sender, message, end time, code and Used, with no logic.
/// </summary>
public class Gift
{
    public int Type = 0;
    public int Count = 0;
    public string Sender = null;
    public string Message = null;
    public string EndTime = null;
    public string Code = null;
    public int Used = 0;
}
