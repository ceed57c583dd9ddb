// Enums of the play scene: game flow, shooters, targets, pets and their skills.

public enum GameState
{
	WaitingStart,
	Play,
	Pause,
	Finish,
}

// Who made the damage; the user's shots are also called Player.
public enum StrikerType
{
	User = 0,
	Player = User,
	Pet0 = 1,
	Pet1 = 2,
}

public enum TargetColliderType
{
	Normal,
	Jot,
	Anal,
	TitLeft,
	TitRight,
}

// Saved in Pet.Skill; the int value picks the skill sprite and the SkillName<n> text. Pets get 1..VC_Function.GetMaxTypeOfSkill().
public enum SkillType
{
	None = 0,
	Berserker,
	DragonTendon,
	MovingOfLight,
	MovingOfWind,
	LordOfRing,
	Gold = LordOfRing,		// no play effect: it adds gold to the result (ResultInfo)
	Archer,
	Wolf,
	Ninja,
	FireWard,
	Tornado,
	ThunderClap,
	EarthQuake,
	ChainLightning,
	FireBall,
	Thunder,
	Bomb,
	Entangle,
	Net,
	Farming,
	Sleep,
}

public enum PetState
{
	Idle,
	Move,
	Attack,
}

public enum EnemyState
{
	Idle,
	Moving,
}

public enum EnemyAnimState
{
	Idle,
	Walk,
	Run,
	Damaged,
	Die,
}

public enum PlayerState
{
	Ready,
	Reload,
}

public enum HandAnimationType
{
	Ready,
	Reload,
}

// ToString() builds text keys (WeaponName_<type>).
public enum WeaponType
{
	SniperGun,
	AssaultRifle,
}

// What the skill UI shows for a pet's skill.
public enum UIContentType
{
	Damage,
	Second,
	Farming,
	Bomb,
}
