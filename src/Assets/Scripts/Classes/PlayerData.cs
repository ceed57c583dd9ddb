/// <summary>
/// Bundles one player's profile, ranking, equipment and combat stats. League, Tier, bird and the
/// wrist, finger and animal types start at -1, weapon and uniform types start at 0, and both pets
/// are built from an empty string, -1 and 0. The copy constructor copies each scalar and string
/// field, and rebuilds pet0, pet1, weapon, wrist, finger, uniform and animal through their own copy
/// constructors, so the copy gets new equipment objects instead of the source's references. For
/// Weapon, Wrist and Finger, this also gives the copy's level its own SInt. The source must be
/// non-null, and so must its Weapon, Wrist, Finger, Uniform and Animal objects, because those
/// constructors read their fields.
/// </summary>
public class PlayerData
{
    //
    // field(100101)
    //
    public int League = -1;
    public int Tier = -1;

    public string UserID = null;
    public string NickName = null;
    public string URL_ImageUser = null;

	public string FacebookID = null;
	
    public Pet pet0 = new Pet(string.Empty, -1, 0);
    public Pet pet1 = new Pet(string.Empty, -1, 0);
    
    public Weapon weapon = new Weapon(0);
    public Wrist wrist = new Wrist(-1);
    public Finger finger = new Finger(-1);
    public Uniform uniform = new Uniform(0);
    public Animal animal = new Animal(-1);
    public int bird = -1;
    
    // 가지고 있는 포인트 합계
    public int TopPoint = 0;

    // Kill 합계
    public double KillCount = 0;

    // 북랙
    public int Book = 0;

    // 친구초대 누계
    public double InviteFriend = 0;

    public int Level = 0;

    public float Delay = 0.0f;
    public float HitRate = 0.0f;
    public float CriticalRate = 0.0f;
    public int LastShot = 0;
    public int TrainerType = 0;
    public int RuneDamage = 0;

    //
    // constructor(10)
    //
    public PlayerData()
    {
    }

    public PlayerData(PlayerData playerdata)
    {
        UserID = playerdata.UserID;
        NickName = playerdata.NickName;
        URL_ImageUser = playerdata.URL_ImageUser;
		FacebookID = playerdata.FacebookID;
        TopPoint = playerdata.TopPoint;
        KillCount = playerdata.KillCount;
        Book = playerdata.Book;
        InviteFriend = playerdata.InviteFriend;

        League = playerdata.League;
        Tier = playerdata.Tier;

        Level = playerdata.Level;
        Delay = playerdata.Delay;
        HitRate = playerdata.HitRate;
        CriticalRate = playerdata.CriticalRate;
        LastShot = playerdata.LastShot;
        TrainerType = playerdata.TrainerType;

        // pet0
        pet0 = new Pet(playerdata.pet0);

        // pet1
        pet1 = new Pet(playerdata.pet1);

        // weapon
        weapon = new Weapon(playerdata.weapon);

        // wrist
        wrist = new Wrist(playerdata.wrist);

        // finger
        finger = new Finger(playerdata.finger);

        // uniform
        uniform = new Uniform(playerdata.uniform);

        // animal
        animal = new Animal(playerdata.animal);

        // bird
        bird = playerdata.bird;

        RuneDamage = playerdata.RuneDamage;
    }
}
