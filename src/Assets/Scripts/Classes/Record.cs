/// <summary>
/// Holds a player's play statistics: rank-game totals and wins, shot counts, kills, critical rate
/// and best scores per category. The AI_ fields have the same names as PlayerData's Delay, HitRate,
/// CriticalRate and LastShot. It has no methods.
/// </summary>
public class Record
{
    //
    // field(100)
    //
    public SInt TotalRankGame = new SInt();
    public SInt WinRankGame = new SInt();

    public int Top100Count = 0;

    public SInt TotalFire = new SInt();
    public SInt ValidFire = new SInt();
    public double KillCount = 0;
    public SInt CriticalFire = new SInt();
    public float CriticalRate = 0.0f;

    public SInt DAUCount = new SInt();

    public SInt BestSpeed = new SInt();
    public SInt BestBird = new SInt();
    public SInt BestBig = new SInt();
    public SInt BestSniper = new SInt();
    public SInt BestGround = new SInt();

    public int MissionBestDamage = 0;

    public float AI_HitRate = 0.0f;
    public float AI_CriticalRate = 0.0f;
    public float AI_Delay = 0.0f;
    public int AI_LastShot = 0;
}
