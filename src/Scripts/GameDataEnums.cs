// Enums of the saved game, the shops, the mailbox and the leaderboards (GameData side).

// Mailbox gift types: saved in the mailbox and equal to the server's coupon item codes (cp_item).
public enum GiftType
{
	Gold = 0,
	Cash = 1,
	Coin = 2,
	PetPurchase0 = 3,
	PetPurchase1 = 4,
	RunePurchase0 = 5,
	RunePurchase1 = 6,
	Count = 7,
	LoadData = 8,		// a coupon that loads a saved game instead of giving a gift
}

// The int value builds text keys and is saved as LastSpecialRank; 0 is the normal rank game of the day.
public enum SpecialRankType
{
	Normal = 0,
	None = Normal,
	Today = Normal,
	Speed = 1,
	Bird = 2,
	Big = 3,
	Sniper = 4,
	Ground = 5,
}

// ToString() builds PlayerPrefs keys (spelling kept); server codes come from GameServerManager.GetTypeLeaderboard.
public enum LeaderBoardType
{
	Current,
	LastWeek,
	Today,
	Leader,
	Tower,
	Speical0,
	Speical1,
	Speical2,
	Speical3,
	Speical4,
}

// DailyMission.Mission_Type values that callers name (the others are passed as numbers).
public enum DailyMissionType
{
	RankGame = 4,
	RankGameWin = 5,
	UpgradeOfWeapons = 7,
	DressUp = 8,
}

public enum PurchaseType
{
	Gold,
	Cash,
	Etc,
}

// Tabs of Popup_Wallet.
public enum ITEM_CATEGORY
{
	ITEM_CATEGORY_GOLD = 0,
	ITEM_CATEGORY_CASH = 1,
	ITEM_CATEGORY_COIN = 2,
	ITEM_CATEGORY_FREECASH = 3,
}

// Server event types (evntype): 1 is the gold event, BIG_FUND makes rank games free of coins.
public enum SUDDEN_EVENT_TYPE
{
	BIG_FUND = 2,
}

// Pet conditions are 0..4.
public enum PET_CONDITION
{
	PET_CONDITION_COUNT = 5,
}

// Leagues are 0..9.
public enum LEAGUE
{
	COUNT = 10,
}

// Content versions checked by VC_Function.CheckVersion.
public enum MOBILE_VARIABLE
{
	TOWER = 2,
}
