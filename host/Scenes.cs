// The start: the scenes 0_CI, 1_Title, 2_MainMenu, 3_Play and 4_Race as the Unity player loads them: the root objects the game's code looks up (FindObjectOfType, .instance, fields), wired by the engine stand-in, with what wiring can't give set here.
using System;
using UnityEngine;

public static class Scenes
{
	// The servers stand-in's base address (the host's --server).
	public static string ServerURL = "http://127.0.0.1:18080";
	public static ServerType ServerType = ServerType.Global;

	/// <summary>
	/// Called with a scene's name, it first runs the shared steps (persistent managers, prefab
	/// setup and a UI camera) and only then builds that scene's own roots. A name matching no case
	/// gets just the shared steps.
	/// </summary>
	public static void Build(int index, string name)
	{
		// Runs before any scene root is made, so these managers already exist when the scene roots
		// activate and run their Awake.
		Persistent();
		// Prefabs are set up before the scene roots, because those roots load some of the same
		// assets (for example Mng_Effect's Pf_TextDamage), and they need their arrays already
		// sized.
		Prefabs();
		UICamera();
		switch(name)
		{
		case "0_CI": Root<Mng_CI>("Mng_CI", null); break;
		case "1_Title": Title(); break;
		case "2_MainMenu": MainMenu(); break;
		case "3_Play": Play(); break;
		case "4_Race": Race(); break;
		case "SendGCM": Root<Manager_SendGCM>("Manager_SendGCM", null); break;
		}
	}

	// ---- building blocks ----

	// A scene object carrying T with its inspector values before its Awake, as an authored scene has them:
	// `links` sets the fields pointing at other objects or prefabs (before wiring fills the rest), `set` what wiring can't give.
	public static T Root<T>(string name, Action<T> links, Action<T> set) where T : Component
	{
		// Built inactive, so Unity holds back the component's Awake until the object is activated
		// at the end of Root.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		// Links go in before wiring, so the wiring sees these fields already filled. set runs
		// after wiring, so it can use fields only wiring gave; Title, for instance, calls
		// AddComponent on t.Background, which it never assigns itself.
		if(links != null)
			links(component);
		StandIn.Wire(component);
		if(set != null)
			set(component);
		go.SetActive(true);
		return component;
	}

	public static T Root<T>(string name, Action<T> set) where T : Component
	{
		// With two arguments, the delegate is the after-wiring set. Calls that must set links with
		// nothing afterwards pass null as a third argument, as Mng_Effect and Mng_Weapon do.
		return Root<T>(name, null, set);
	}

	public static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		// Assigning transform.parent keeps the world position. A new object starts at the world
		// origin, so under a parent at (0, 6.3, -22) it would get localPosition (0, -6.3, 22). The
		// reset below puts it on the parent's origin instead.
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static T Child<T>(Transform parent, string name) where T : Component
	{
		return StandIn.AddWired<T>(Child(parent, name));
	}

	// count children name0, name1, ... each carrying T (GameObject: the children themselves)
	public static T[] Children<T>(Transform parent, string name, int count) where T : class
	{
		// Children are named name plus their index, so "Slot" with a count of 10 gives Slot0 to
		// Slot9. A count of 0 returns an empty array and creates nothing.
		T[] items = new T[count];
		for(int i = 0; i < count; i++)
		{
			GameObject go = Child(parent, name + i);
			// A GameObject is not a component and can't be added, so for T of GameObject the child
			// itself is the item. Any other T is added to the child through StandIn.AddWired.
			items[i] = typeof(T) == typeof(GameObject) ? go as T : StandIn.AddWired(go, typeof(T)) as T;
		}
		return items;
	}

	static T Prefab<T>(string path) where T : UnityEngine.Object
	{
		// Resources.Load returns null for a missing path, and the "as T" gives null for an asset
		// of another type. Callers that read members of the result therefore need the asset to
		// exist.
		return Resources.Load(path, typeof(T)) as T;
	}

	static void Animations(PackedSprite sprite, int count)
	{
		// Replaces the sprite's animation array with count blank entries, so any animation index
		// below count stays in range.
		sprite.animations = new UVAnimation[count];
		for(int i = 0; i < count; i++)
			sprite.animations[i] = new UVAnimation();
	}

	static void Animations(PackedSprite[] sprites, int count)
	{
		foreach(PackedSprite sprite in sprites)
			Animations(sprite, count);
	}

	static void Once<T>(Action<T> set) where T : Component
	{
		// FindObjectOfType returns only active objects. Once a manager exists, later Build calls
		// skip it, so set runs only when the object is first created, and the object is named
		// after its type.
		if(UnityEngine.Object.FindObjectOfType(typeof(T)) == null)
			Root<T>(typeof(T).Name, set);
	}

	// ---- the managers kept by DontDestroyOnLoad (made by the first scene loaded) ----

	static void Persistent()
	{
		Once<Manager_Flurry>(null);
		Once<Manager_Facebook>(null);
		Once<Manager_Android>(null);
		Once<Manager_Billing>(null);
		Once<Manager_PayLetter>(null);
		Once<Manager_TapJoy>(null);
		Once<Manager_Supersonic>(null);
		Once<Manager_PlugIn>(null);
		Once<Manager_Notification>(null);
		Once<EtcPlugInManager>(null);
		Once<AManager>(a =>
		{
			a.gamePlatform = GamePlatform.GoogleStore;
			a.currentLanguage = Language.English;
			a.serverType = ServerType;
			// Both version strings are set to the same value.
			a.Version_Android = "1.0";
			a.Version_IOS = "1.0";
			a.TargetDevice = new Vector2(1280f, 720f);
			// TrimEnd('/') lets a base given with or without a trailing slash produce a single
			// slash. Both "x" and "x/" become "x/a_index.jsp"; the same pattern builds the
			// quavaRio and AdPoints URLs below.
			a.ServerURL = ServerURL.TrimEnd('/') + "/a_index.jsp";
		});
		Once<GameServerManager>(g =>
		{
			// With Lbl_Message placed under BlackCurtain, activating or deactivating the curtain's
			// object also shows or hides the message.
			g.Lbl_Message.transform.parent = g.BlackCurtain.transform;
			g.RetryCount = 3;
			g.RetryTime = 3f;
		});
		Once<Mng_MessageBox>(null);
		Once<Mng_BGM>(null);
		Once<Mng_quavaRio>(q => q.ServerURL = ServerURL.TrimEnd('/') + "/");
		Once<Manager_Account>(null);
		Once<Manager_AdPoints>(p => p.ServerURL = ServerURL.TrimEnd('/') + "/appdriver/checkPointReceive");
		Once<ObjectBuilder>(null);
		Once<RenderingEffect>(null);
		Once<AD_Admob>(null);
	}

	// ---- prefabs the game loads from Resources whose arrays need a length ----

	static readonly System.Collections.Generic.List<GameObject> authored = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Changes the loaded prefab asset itself, so every later Instantiate of that path copies these
	/// values.
	/// </summary>
	static void Author<T>(string path, Action<T> set) where T : Component
	{
		T prefab = Prefab<T>(path);
		// Exists uses ReferenceEquals, which compares identity only and bypasses Unity's
		// overloaded equality. The list guarantees that each loaded prefab is configured only
		// once, so repeated Build calls don't add components or child objects a second time.
		if(authored.Exists(go => ReferenceEquals(go, prefab.gameObject)))
			return;
		authored.Add(prefab.gameObject);
		if(set != null)
			set(prefab);
	}

	static void Prefabs()
	{
		// Unity's == null is true for destroyed objects, so entries whose asset has been unloaded
		// are dropped here. A reload of that path then counts as new and is configured again.
		authored.RemoveAll(go => go == null);
		Author<MessageBox_Provision>("MessageBox/MessageBox_Provision", p =>
		{
			p.TA_Provision = Prefab<TextAsset>("TextAsset/Provision");
			p.TA_GetInformation = Prefab<TextAsset>("TextAsset/GetInformation");
			// These controls call a method by name on the message box: Btn_OK calls Click_BtnOK
			// and both toggle buttons call ClickToggleBtn.
			foreach(AutoSpriteControlBase control in new AutoSpriteControlBase[] { p.TBtn_AgreeProvision, p.TBtn_AgreeGetInformation, p.Btn_OK })
			{
				control.scriptWithMethodToInvoke = p;
				control.methodToInvoke = control == p.Btn_OK ? "Click_BtnOK" : "ClickToggleBtn";
			}
		});
		Author<Popup_SelectCharacter>("Prefabs/MainMenu/Popup_SelectCharacter", p =>
		{
			p.Btns_Characters = Children<UIButton>(p.transform, "Btn_Character", 10);
			p.PS_Characters = Children<PackedSprite>(p.transform, "PS_Character", 10);
		});
		Author<MessageBox_SpecialRank>("MessageBox/MessageBox_SpecialRank", p =>
		{
			p.RBtn_SpecialRank = Children<UIRadioBtn>(Child(p.transform, "RBtn_SpecialRanks").transform, "RBtn_SpecialRank", 5);
			p.leaderboard = Board(p.transform, "leaderboard", LeaderBoardType.Speical0, false);
			Animations(p.PS_Icon, 5);
		});
		Author<MessageBox_RewardMission>("MessageBox/MessageBox_RewardMission", p => Animations(p.PS_Icon, 7));
		Author<MessageBox_DailyMission>("MessageBox/MessageBox_DailyMission", p =>
		{
			p.gameObject.AddComponent<AudioSource>();
			p.missionUI = new DailyMissionUI[3];
			// Builds three mission rows, each under its own missionUI child. Row i's state button
			// calls GetReward0, GetReward1 or GetReward2 on the message box.
			for(int i = 0; i < 3; i++)
			{
				Transform t = Child(p.transform, "missionUI" + i).transform;
				DailyMissionUI ui = new DailyMissionUI();
				ui.Lbl_Title = Child<SpriteText>(t, "Lbl_Title");
				ui.Lbl_Contents = Child<SpriteText>(t, "Lbl_Contents");
				ui.Prg_Value = Child<UIProgressBar>(t, "Prg_Value");
				ui.Btn_State = Child<UIButton>(t, "Btn_State");
				ui.Btn_State.scriptWithMethodToInvoke = p;
				ui.Btn_State.methodToInvoke = "GetReward" + i;
				ui.Lbl_Complete = Child<SpriteText>(t, "Lbl_Complete");
				p.missionUI[i] = ui;
			}
		});
		Author<Popup_ComposePet>("Prefabs/MainMenu/Popup_ComposePet", p => p.Slots = PetSlots(p.transform, "Slot", 10));
		Author<Popup_GetPet>("Prefabs/MainMenu/Popup_GetPet", p => Animations(p.PS_Class, CountOfPetClasses()));
		Author<Popup_ComposeRune>("Prefabs/MainMenu/Popup_ComposeRune", p => p.Slots = Children<RuneSlot>(p.transform, "Slot", 10));
		Author<Popup_EatRune>("Prefabs/MainMenu/Popup_EatRune", p => p.Slots = Children<RuneSlot>(p.transform, "Slot", 10));
		Author<Popup_WalletCash>("Prefabs/MainMenu/Popup_WalletCash", p =>
		{
			// The radio buttons sit under a shared RBtn_Items child. Each event label below is
			// placed on its own wallet slot, so WalletSlots must be built first, and both loops
			// use 6.
			p.RBtn_Item = Children<UIRadioBtn>(Child(p.transform, "RBtn_Items").transform, "RBtn_Item", 4);
			p.WalletSlots = Children<WalletSlotCash>(p.transform, "WalletSlot", 6);
			p.Lbl_Event = new SpriteText[6];
			for(int i = 0; i < 6; i++)
				p.Lbl_Event[i] = Child<SpriteText>(p.WalletSlots[i].transform, "Lbl_Event");
		});
		Author<Popup_Leaders>("Prefabs/Etc/Popup_Leaders", p => p.leaderInfos = Children<LeaderInfo>(p.transform, "leaderInfo", 10));
		Author<Popup_Top100>("Prefabs/Etc/Popup_NewTop100", p =>
		{
			p.leaderboardCurrent = Board(p.transform, "leaderboardCurrent", LeaderBoardType.Current, true);
			p.leaderboardLastWeek = Board(p.transform, "leaderboardLastWeek", LeaderBoardType.LastWeek, false);
		});
		Author<MessageBox_Tower>("MessageBox/MessageBox_Tower", p => Board(p.transform, "leaderboardTower", LeaderBoardType.Tower, true));
		Author<FriendInfoInTotal>("Prefabs/MainMenu/FriendInfoInTotal", f => Animations(f.PS_League, (int)LEAGUE.COUNT));
		Author<RankUserInfo>("Prefabs/Etc/RankUserInfo", r =>
		{
			Animations(r.PS_RankIcon, 3);
			Animations(r.PS_BG, 4);
			Animations(r.PS_Arrow, 5);
		});
		Author<Popup_GameResult>("Prefabs/Play/UI/Popup_GameResult", p =>
		{
			p.resultInfos = Children<ResultInfo>(p.transform, "resultInfo", 2);
			foreach(ResultInfo info in p.resultInfos)
			{
				Animations(info.PS_GameResult, 2);
				PetSprites(info.PS_Pet0Class, info.PS_Pet0Skill, info.PS_Pet0Condition);
				PetSprites(info.PS_Pet1Class, info.PS_Pet1Skill, info.PS_Pet1Condition);
			}
		});
		Author<Popup_DuelPoint>("Prefabs/Play/UI/Popup_DuelPoint", p => Animations(p.PS_BestScore, 2));
		Author<Text_GameResult>("Prefabs/Play/UI/Text_GameResult", t => Animations(t.PS_Text, 2));
		Author<Text_Ready>("Prefabs/Play/UI/Text_Ready", t => Animations(t.PS_Text, 3));
		Author<Popup_RandomBox>("Prefabs/MainMenu/Popup_RandomBox", p =>
		{
			Animations(p.PS_Egg, 2);
			Child<SpriteText>(p.transform, "Lbl_Title").gameObject.AddComponent<UILocalize>().key = "Mailbox_Sender_RandomBox";
		});
		Author<Popup_LeagueInfo>("Prefabs/Play/UI/Popup_LeagueInfo", p =>
		{
			p.PS_Tiers = Children<PackedSprite>(p.transform, "PS_Tier", 3);
			Animations(p.PS_Tiers, 2);
			Animations(p.PS_CurrentLeague, (int)LEAGUE.COUNT);
		});
		Author<Popup_Tip>("MessageBox/Popup_Tip", p => p.GO_Tip = Children<GameObject>(p.transform, "GO_Tip", 3));
		Author<LIC_PostBox>("Prefabs/MainMenu/LIC_PostBox", p =>
		{
			StandIn.AddWired<UIListItemContainer>(p.gameObject);
			Child<UIButton>(p.transform, "Btn_Item");
			Animations(p.PS_IconReward, (int)GiftType.Count);
		});
		Author<Text_Damage>("Prefabs/Play/Text_Damage", t => t.gameObject.AddComponent<LookAtCamera>());
		// Each shot prefab gets a one-element PS_Image array holding a single PS_Image0 child.
		foreach(string shot in new string[] { "Text_ShotBack", "Text_ShotEgg", "Text_ShotMilk" })
			Author<Text_SpecialShot>("Prefabs/Play/UI/" + shot, t => t.PS_Image = Children<PackedSprite>(t.transform, "PS_Image", 1));
		// Each of the nine hit and explosion prefabs gets a DieTime of 2 and a ParticleSystem,
		// plus a SetParticle component added after it.
		foreach(string effect in new string[] { "AssaultHit", "SniperHit", "SpecialHit", "CriticalHit", "BoosterHit", "groundImpact", "GroundHit", "PetHit", "GrenadeExplosion" })
			Author<AutoDestroy>("Prefabs/Particles/" + effect, a =>
			{
				a.DieTime = 2f;
				a.gameObject.AddComponent<ParticleSystem>();
				a.gameObject.AddComponent<SetParticle>();
			});
		Author<AIPet>("Prefabs/AIPet", m => Body(m, 3f, 4f));
		Author<AIAnimal>("Prefabs/AIAnimal", m => Body(m, 3f, 4f));
		Author<AIEnemy>("Prefabs/AIEnemy", m => Body(m, 0f, 0f));
		// The bullet prefabs Bullet and MyBullet get the same speed.
		Author<Weapon_Bullet>("Prefabs/Weapon/Bullet", b => b.Speed = 100f);
		Author<Weapon_Bullet>("Prefabs/Weapon/MyBullet", b => b.Speed = 100f);
		Author<Weapon_Grenade>("Prefabs/Weapon/Grenade", g => g.FireDistance = 5f);
		Models();
	}

	// a leaderboard tab (CustomLeaderBoardUI) of a popup: its type, whether it loads on opening, its rank arrow's 5 states
	static CustomLeaderBoardUI Board(Transform parent, string name, LeaderBoardType type, bool autoDownload)
	{
		// Every board gets OnRenewMyScore set to true. Only autoDownload differs between the
		// boards: the current and tower boards pass true, while the last-week and special-rank
		// boards pass false.
		CustomLeaderBoardUI board = Child<CustomLeaderBoardUI>(parent, name);
		board.leaderboardType = type;
		board.OnAutoDownload = autoDownload;
		board.OnRenewMyScore = true;
		Animations(board.PS_Arrow, 5);
		return board;
	}

	// a moving body of the match: its rigidbody and its inspector speeds (AIEnemy.Init sets its own)
	static void Body(AIBase body, float movingSpeed, float turningSpeed)
	{
		body.gameObject.AddComponent<Rigidbody>();
		body.MovingSpeed = movingSpeed;
		body.TurningSpeed = turningSpeed;
	}

	// The asset bundles' models (ObjectBuilder, CharacterHead, Mng_Control): blank bodies carrying their script and animation clips.
	static void Models()
	{
		// The bounds are inclusive, so PetLeg0 to PetLeg5 are six models. The later loops give 165
		// heads (0 to 164), 10 animals, 8 birds, 8 enemies, 8 ragdolls and 13 weapons.
		for(int i = 0; i <= 5; i++)
			Author<PetLegs>("AssetBundle/PetLegs/PetLeg" + i, m =>
			{
				m.AC_Idle = Clips("Idle", 2);
				m.AC_Attack = Clips("Attack", 2);
				m.AC_Die = Clips("Die", 1);
				m.gameObject.AddComponent<PetAnimation>();
			});
		for(int i = 0; i < 165; i++)
			Author<PetHead>("AssetBundle/PetHeads/PetHead" + i, null);
		for(int i = 0; i <= 9; i++)
			Author<AnimationAnimal>("AssetBundle/Animals/Animal" + i, m => m.AC_Idle = Clips("Idle", 4));
		for(int i = 0; i <= 7; i++)
			Author<AnimationAnimal>("AssetBundle/Birds/Bird" + i, m => m.AC_Idle = Clips("Idle", 4));
		for(int i = 0; i <= 7; i++)
			Author<AnimationEnemy>("AssetBundle/Enemies/Enemy" + i, m =>
			{
				m.AC_Idle = Clips("Idle", 2);
				m.AC_Damaged = Clips("Damaged", 2);
				m.AC_Die = Clips("Die", 2);
				// the body the shots hit (AIEnemy.ConnectWithCollider links its TargetCollider parts)
				TargetCollider part = Child<TargetCollider>(m.transform, "Body");
				part.gameObject.tag = "TargetCollider";
				// The sphere is in the enemy's local space. A center one unit up with radius 1
				// spans y 0 to 2, from the model's origin upward.
				SphereCollider body = part.gameObject.AddComponent<SphereCollider>();
				body.center = Vector3.up;
				body.radius = 1f;
			});
		for(int i = 0; i <= 7; i++)
			Author<RagDoll>("AssetBundle/RagDoll/RagDoll" + i, null);
		Author<CharacterHead>("Prefabs/CharacterHeads/0", m =>
		{
			m.AC_Idle = Clips("Idle", 2);
			m.gameObject.AddComponent<BeOrthoToonShader>();
		});
		for(int i = 0; i <= 12; i++)
			Author<Transform>("AssetBundle/WeaponC/WeaponC" + i, m => Child<Muzzle>(m, "Muzzle"));
	}

	static AnimationClip[] Clips(string name, int count)
	{
		AnimationClip[] clips = new AnimationClip[count];
		// Loads Animations/Idle0, Animations/Idle1 and so on. A missing clip leaves a null entry
		// in the array without stopping the loop.
		for(int i = 0; i < count; i++)
			clips[i] = Prefab<AnimationClip>("Animations/" + name + i);
		return clips;
	}

	// the EZ GUI camera of every scene, fitted to the screen
	static void UICamera()
	{
		// Made on every Build call with no Once check, because Unity destroys ordinary scene
		// objects when a new scene loads.
		GameObject go = new GameObject("UI Camera");
		go.AddComponent<Camera>();
		go.AddComponent<SetCamera>();
	}

	// a full-screen background quad
	static void FitToScreen(GameObject background)
	{
		ResizeToScreenSize resize = background.AddComponent<ResizeToScreenSize>();
		// The chained assignment sets all three flags to true.
		resize.IsCube = resize.ResizeWidth = resize.ResizeHeight = true;
	}

	// ---- 1_Title ----

	static void Title()
	{
		Root<Mng_Title>("Mng_Title", t =>
		{
			t.Background.AddComponent<MeshRenderer>();
			FitToScreen(t.Background);
			// Lbl_State is moved under a new UI_State child of the manager.
			t.Lbl_State.transform.parent = Child(t.transform, "UI_State").transform;
			t.NextSceneName = "2_MainMenu";
		});
	}

	// ---- 2_MainMenu ----

	static void MainMenu()
	{
		// Every popup below is built inside Mng_Popup's links delegate. Each nested Root activates
		// its own object at once, so the popups run their Awake before Mng_Popup is wired or
		// activated, and the wiring finds the popup fields already filled.
		Mng_Popup popup = Root<Mng_Popup>("Mng_Popup", p =>
		{
			p.Popup_Frame = Children<GameObject>(p.transform, "Popup_Frame", 3);
			p.Lbl_PopupTitle = new SpriteText[3];
			p.Lbl_PopupExplanation = new SpriteText[3];
			for(int i = 0; i < 3; i++)
			{
				// The z value is -10 × (i + 1), so the frames sit at -10, -20 and -30, each on its
				// own depth.
				p.Popup_Frame[i].transform.position = new Vector3(0f, 0f, -10f * (i + 1));
				p.Lbl_PopupTitle[i] = Child<SpriteText>(p.Popup_Frame[i].transform, "Lbl_PopupTitle");
				p.Lbl_PopupExplanation[i] = Child<SpriteText>(p.Popup_Frame[i].transform, "Lbl_PopupExplanation");
			}
			p.popupPet = Root<Popup_Pets>("Popup_Pets", o =>
			{
				o.EquipedSlots = PetSlots(o.transform, "EquipedSlot", 2);
				o.Slots = PetSlots(o.transform, "Slot", 10);
				o.GO_Bling = Children<GameObject>(o.transform, "GO_Bling", 2);
			});
			p.popupPetInfo = Root<Popup_PetInfo>("Popup_PetInfo", o =>
			{
				PetSprites(o.PS_Class, o.PS_Skill, o.PS_Condition);
				o.Lbl_PurchaseSkill.transform.parent = o.Btn_PurchaseSkill.transform;
				o.Lbl_PurchaseSkillPrice.transform.parent = o.Btn_PurchaseSkill.transform;
				o.Lbl_RemainEatRune.transform.parent = o.Btn_EatRune.transform;
			});
			p.popupWeapon = Root<Popup_Weapons>("Popup_Weapons", o => { o.items = ListItems(o.scrollList, o, 13); Animations(o.PS_Image, 13); });
			p.popupWrist = Root<Popup_Wrists>("Popup_Wrists", o => { o.items = ListItems(o.scrollList, o, 12); Animations(o.PS_Image, 12); });
			p.popupFinger = Root<Popup_Fingers>("Popup_Fingers", o => { o.items = ListItems(o.scrollList, o, 12); Animations(o.PS_Image, 12); });
			p.popupUniform = Root<Popup_Uniforms>("Popup_Uniforms", o => { o.items = ListItems(o.scrollList, o, 10); Animations(o.PS_Image, 10); });
			p.popupAnimal = Root<Popup_Animals>("Popup_Animals", o => { o.items = ListItems(o.scrollList, o, 10); Animations(o.PS_Image, 10); });
			p.popupBird = Root<Popup_Birds>("Popup_Birds", o => { o.items = ListItems(o.scrollList, o, 8); Animations(o.PS_Image, 8); });
			p.popupWallet = Root<Popup_Wallet>("Popup_Wallet", o =>
			{
				o.RBtn_Item = Children<UIRadioBtn>(Child(o.transform, "RBtn_Items").transform, "RBtn_Item", 4);
				o.WalletSlots = Children<WalletSlot>(o.GO_ItemPurchase.transform, "WalletSlot", 6);
				o.Lbl_Event = new SpriteText[6];
				for(int i = 0; i < 6; i++)
					o.Lbl_Event[i] = Child<SpriteText>(o.WalletSlots[i].transform, "Lbl_Event");
			});
			p.popupSetting = Root<Popup_Setting>("Popup_Setting", null);
			p.popupIllustratedBook = Root<Popup_IllustratedBook>("Popup_IllustratedBook", o =>
			{
				o.Slots = Children<IllustratedBookSlot>(o.transform, "Slot", 10);
				Animations(o.PS_Class, CountOfPetClasses());
			});
			p.popupFriendInfo = Root<Popup_FriendInfo>("Popup_FriendInfo", o => PreviewPets(o.previewFriend));
			p.popupFriendList = Root<Popup_FriendList>("Popup_FriendList", null);
			p.popupMissionInfo = Root<Popup_MissionInfo>("Popup_MissionInfo", o => PreviewPets(o.userPreview));
			// Here the prefab link is set before wiring, while the slots and glints are built
			// after it.
			p.popupRunes = Root<Popup_Runes>("Popup_Runes", o => o.Pf_PopupRuneInfo = Prefab<Popup_RuneInfo>("Prefabs/MainMenu/Popup_RuneInfo"), o =>
			{
				o.EquipedSlots = Children<RuneSlot>(o.transform, "EquipedSlot", 3);
				o.Slots = Children<RuneSlot>(o.transform, "Slot", 10);
				o.GO_Bling = Children<GameObject>(o.transform, "GO_Bling", 3);
			});
			// A count of 0 creates no items. It only moves the price labels and sends the list's
			// taps to the mailbox, and the returned empty array goes unused.
			p.popupMailbox = Root<Popup_Mailbox>("Popup_Mailbox", o => ListItems(o.scrollList, o, 0));
			p.BlackCurtain.gameObject.AddComponent<ResizeBackground>();
		});
		// The three managers are built before Mng_MainUI, so its links delegate can hand over the
		// existing instances.
		Mng_MainMenu mainMenu = Root<Mng_MainMenu>("Mng_MainMenu", m =>
		{
			m.previewPet = Children<PreviewPet>(m.transform, "previewPet", 2);
			m.Lbl_Name = Children<SpriteText>(m.transform, "Lbl_Name", 2);
			m.Lbl_Level = Children<SpriteText>(m.transform, "Lbl_Level", 2);
			m.Lbl_State = Children<SpriteText>(m.transform, "Lbl_State", 2);
			m.PS_Class = Children<PackedSprite>(m.transform, "PS_Class", 2);
			m.PS_Skills = Children<PackedSprite>(m.transform, "PS_Skills", 2);
			m.PS_Condition = Children<PackedSprite>(m.transform, "PS_Condition", 2);
			Animations(m.PS_Class, CountOfPetClasses());
			// (int)SkillType.Sleep + 1 gives one animation for each enum value from 0 up to
			// Sleep's value.
			Animations(m.PS_Skills, (int)SkillType.Sleep + 1);
			Animations(m.PS_Condition, (int)PET_CONDITION.PET_CONDITION_COUNT);
		});
		Mng_Adventure adventure = Root<Mng_Adventure>("Mng_Adventure", a =>
		{
			a.PS_Missions = Children<PackedSprite>(a.transform, "PS_Missions", 16);
			a.Btn_Missions = Children<UIButton>(a.transform, "Btn_Missions", 16);
			a.GO_Reward = Children<GameObject>(a.transform, "GO_Reward", 4);
			Animations(a.PS_Missions, 7);
		});
		Mng_RankGame rankGame = Root<Mng_RankGame>("Mng_RankGame", r =>
		{
			Animations(r.PS_CountDown, 5);
			PreviewPets(r.previewMy);
			PreviewPets(r.previewOpponent);
		});
		Root<Mng_MainUI>("Mng_MainUI", m =>
		{
			m.MngMainMenu = mainMenu;
			m.MngAdventure = adventure;
			m.MngRankGame = rankGame;
			m.GO_StateInLogin = Children<GameObject>(m.transform, "GO_StateInLogin", 1);
		}, m =>
		{
			m.Background.AddComponent<MeshRenderer>();
			FitToScreen(m.Background);
			// GO_InviteBonus is moved under a new UI_InviteBonus child, and that child, not the
			// bonus object itself, gets the SetPosition anchor.
			m.GO_InviteBonus.transform.parent = Child(m.transform, "UI_InviteBonus").transform;
			m.GO_InviteBonus.transform.parent.gameObject.AddComponent<SetPosition>().Anchor = new Vector2(0f, 1f);
			m.GO_TopDeck.AddComponent<SetUI>().Anchor = new Vector2(0.5f, 1f);
			Animations(m.PS_League, (int)LEAGUE.COUNT);
			Child<FreeGoldIcon>(m.transform, "FreeGoldIcon");
		});
	}

	// A list's item containers (each with the button a tap reaches), the list reporting taps to owner.Click_ScrollListItem;
	// the shop's price labels sit on their buttons (Lbl_PriceX on Btn_X).
	static GameObject[] ListItems(UIScrollList list, MonoBehaviour owner, int count)
	{
		// GetFields() with no arguments lists public fields. A field named Lbl_PriceWeapon maps to
		// Btn_Weapon; if that field holds a GameObject, the label moves under it. For any other
		// field, the button name is still looked up but then ignored.
		foreach(System.Reflection.FieldInfo f in owner.GetType().GetFields())
		{
			System.Reflection.FieldInfo button = owner.GetType().GetField("Btn_" + f.Name.Replace("Lbl_Price", string.Empty));
			if(f.Name.StartsWith("Lbl_Price") && button != null && button.GetValue(owner) is GameObject go)
				((SpriteText)f.GetValue(owner)).transform.parent = go.transform;
		}
		// Taps on the list call Click_ScrollListItem on the owner, by name.
		list.scriptWithMethodToInvoke = owner;
		list.methodToInvoke = "Click_ScrollListItem";
		// Items are children of the owner named Item0, Item1 and so on, each getting a container
		// and an inner Btn_Item button.
		GameObject[] items = Children<GameObject>(owner.transform, "Item", count);
		for(int i = 0; i < count; i++)
		{
			StandIn.AddWired<UIListItemContainer>(items[i]);
			Child<UIButton>(items[i].transform, "Btn_Item");
		}
		return items;
	}

	static void PreviewPets(UserPreview preview)
	{
		// Fills every slot of the previewPets array already on the preview, naming the children
		// previewPets0, previewPets1 and so on. The array's length decides how many are made.
		for(int i = 0; i < preview.previewPets.Length; i++)
			preview.previewPets[i] = Child<PreviewPet>(preview.transform, "previewPets" + i);
		preview.PS_Image.gameObject.AddComponent<MeshRenderer>();
		Animations(preview.PS_League, (int)LEAGUE.COUNT);
		Animations(preview.PS_Weapon, 13);
		Animations(preview.PS_Wrist, 12);
		Animations(preview.PS_Finger, 12);
		PetSprites(preview.PS_Pet0Class, preview.PS_Pet0Skill, preview.PS_Pet0Condition);
		PetSprites(preview.PS_Pet1Class, preview.PS_Pet1Skill, preview.PS_Pet1Condition);
	}

	// a pet's class, skill and condition sprites with their sheets' animations
	static void PetSprites(PackedSprite petClass, PackedSprite skill, PackedSprite condition)
	{
		Animations(petClass, CountOfPetClasses());
		Animations(skill, (int)SkillType.Sleep + 1);
		Animations(condition, (int)PET_CONDITION.PET_CONDITION_COUNT);
	}

	static PetSlot[] PetSlots(Transform parent, string name, int count)
	{
		PetSlot[] slots = Children<PetSlot>(parent, name, count);
		foreach(PetSlot slot in slots)
			PetSprites(slot.PS_Class, slot.PS_Skill, slot.PS_Condition);
		return slots;
	}

	static int CountOfPetClasses()
	{
		int count = 0;
		// Takes the highest class over heads 0 to 164, matching the PetHead models, and adds 1. If
		// the heads' classes were 0, 2 and 1, the count would be 3. The scan is repeated on every
		// call.
		for(int head = 0; head < 165; head++)
			count = Math.Max(count, (int)AbilityData.GetPetClass(head) + 1);
		return count;
	}

	// ---- 3_Play ----

	static void Play()
	{
		MainCamera().AddComponent<PlayMainCamera>();
		GameObject ground = new GameObject("Ground");
		ground.tag = "Ground";
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		// Centered at y -0.5 with a height of 1, the box's top face lies at y 0. Its 80 by 80 size
		// reaches ±40, which covers both stands at z ±22.
		ground.AddComponent<BoxCollider>().size = new Vector3(80f, 1f, 80f);
		Child<WaterController>(ground.transform, "Water");
		Player[] players = new Player[2];
		for(int i = 0; i < 2; i++)
		{
			// The delegate runs inside Root during this same iteration; index holds a
			// per-iteration copy for it.
			int index = i;
			players[i] = Root<Player>(i == 0 ? "Player" : "Opponent", p =>
			{
				p.Index = index;
				// -1 has every bit set, so the mask covers all layers.
				p.layerMask = -1;
				// the hunters' stands, above the ground's ends, looking down at its middle
				p.transform.position = new Vector3(0f, 6.3f, index == 0 ? -22f : 22f);
				p.transform.eulerAngles = new Vector3(15f, index == 0 ? 0f : 180f, 0f);
			});
		}
		Root<Mng_PlayData>("Mng_PlayData", d =>
		{
			// Each player's data gets a playerData child with five labelled parts.
			d.playerDatas = new UserPlayData[2];
			for(int i = 0; i < 2; i++)
			{
				Transform t = Child(d.transform, "playerData" + i).transform;
				UserPlayData data = new UserPlayData();
				data.PS_Picture = Child<PackedSprite>(t, "PS_Picture");
				data.Lbl_Name = Child<SpriteText>(t, "Lbl_Name");
				data.Lbl_Damage = Child<SpriteText>(t, "Lbl_Damage");
				data.Lbl_Percent = Child<SpriteText>(t, "Lbl_Percent");
				data.Lbl_LastShot = Child<SpriteText>(t, "Lbl_LastShot");
				d.playerDatas[i] = data;
			}
			d.petLastShotUI = Children<PetLastShotUI>(d.transform, "petLastShotUI", 2);
			d.petSkillUI = Children<PetSkillUI>(d.transform, "petSkillUI", 2);
			foreach(PetSkillUI ui in d.petSkillUI)
				Animations(ui.PS_Skill, (int)SkillType.Sleep + 1);
		});
		Root<Mng_Timer>("Mng_Timer", null);
		Root<Mng_Effect>("Mng_Effect", e =>
		{
			// These particle paths are the same prefabs that Prefabs configured earlier in this
			// Build call, with a DieTime and particle components already on them.
			e.Pf_TextDamage = Prefab<Text_Damage>("Prefabs/Play/Text_Damage");
			e.Pf_AssaultHit = Prefab<GameObject>("Prefabs/Particles/AssaultHit");
			e.Pf_SniperHit = Prefab<GameObject>("Prefabs/Particles/SniperHit");
			e.Pf_SpecialHit = Prefab<GameObject>("Prefabs/Particles/SpecialHit");
			e.Pf_CriticalHit = Prefab<GameObject>("Prefabs/Particles/CriticalHit");
			e.Pf_BoosterHit = Prefab<GameObject>("Prefabs/Particles/BoosterHit");
		}, null);
		Root<Mng_Weapon>("Mng_Weapon", w => w.Pf_Grenade = Prefab<Weapon_Grenade>("Prefabs/Weapon/Grenade"), null);
		Root<Mng_Spawner>("Mng_Spawner", s => s.Pf_Enemy = Prefab<AIEnemy>("Prefabs/AIEnemy"), null);
		Root<Mng_Skills>("Mng_Skills", s =>
		{
			// Berserker and DragonTendon share the Skill_Berserker script, and MovingOfLight and
			// MovingOfWind share Skill_MovingOfLight. Each prefab is told apart only by the
			// skillType set here.
			s.skill_Berserker = Skill<Skill_Berserker>("Berserker", b => b.skillType = SkillType.Berserker);
			s.skill_DragonTendon = Skill<Skill_Berserker>("DragonTendon", b => b.skillType = SkillType.DragonTendon);
			s.skill_MovingOfLight = Skill<Skill_MovingOfLight>("MovingOfLight", b => b.skillType = SkillType.MovingOfLight);
			s.skill_MovingOfWind = Skill<Skill_MovingOfLight>("MovingOfWind", b => b.skillType = SkillType.MovingOfWind);
			s.skill_Archer = Skill<Skill_Archer>("Archer", b => Creature(b, SkillType.Archer));
			s.skill_Wolf = Skill<Skill_Warrior>("Wolf", b => Creature(b, SkillType.Wolf));
			s.skill_Ninja = Skill<Skill_Warrior>("Ninja", b => Creature(b, SkillType.Ninja));
			s.skill_FireWard = Skill<Skill_FireWard>("FireWard", null);
			s.skill_Tornado = Skill<Skill_Tornado>("Tornado", b => Creature(b, SkillType.Tornado));
			s.skill_ThunderClap = Skill<Skill_ThunderClap>("ThunderClap", null);
			s.skill_EarthQuake = Skill<Skill_EarthQuake>("EarthQuake", null);
			s.skill_ChaingLightning = Skill<Skill_ChainLightning>("ChainLightning", c => c.Speed = 20f);
			s.skill_FireBall = Skill<Skill_FireBall>("FireBall", null);
			s.skill_Thunder = Skill<Skill_Thunder>("Thunder", null);
			s.skill_Bomb = Skill<Skill_Bomb>("Bomb", null);
			s.skill_Entangle = Skill<Skill_Entangle>("Entangle", null);
			s.skill_Net = Skill<Skill_Net>("Net", null);
			s.skill_Farming = Skill<Skill_Farming>("Farming", f => f.Pf_Plants = new GameObject[] { Prefab<GameObject>("Prefabs/Skills/Plant0"), Prefab<GameObject>("Prefabs/Skills/Plant1"), Prefab<GameObject>("Prefabs/Skills/Plant2") });
			s.skill_Sleep = Skill<Skill_Sleep>("Sleep", null);
			s.skill_Arrow = Skill<Skill_Missile>("Arrow", m => m.Speed = 20f);
			s.skill_Fireball = Skill<Skill_Missile>("Fireball", m => m.Speed = 20f);
		}, null);
		Root<Mng_Audio>("Mng_Audio", null);
		Root<Mng_Weather>("Mng_Weather", null);
		Root<Weapon_Missile>("Weapon_Missile", null);
		Root<Skill_Shot>("Skill_Shot", null);
		// MyPlayer is players[0], the object named "Player" with index 0.
		Root<Mng_Control>("Mng_Control", c => c.MyPlayer = players[0], c =>
		{
			c.layerMask = -1;
			c.RotSpeedInNormalMode = 8f;
			c.Tf_Zoom.localPosition = new Vector3(0f, -0.1f, 0.3f);	// the hands' aiming pose, apart from the normal one
			// The Muzzle component is added to the existing GO_Muzzle object, not to a new child.
			StandIn.AddWired<Muzzle>(c.GO_Muzzle);
		});
		Root<GameManager>("GameManager", g => g.GO_Wall.tag = "Wall");
	}

	// a summoned creature's skill prefab: its type, its rigidbody and its inspector speeds, as the pets' (Body)
	static void Creature(CreatureParent creature, SkillType type)
	{
		creature.gameObject.AddComponent<Rigidbody>();
		creature.skillType = type;
		creature.MovingSpeed = 3f;
		creature.TurningSpeed = 4f;
	}

	// a skill prefab (not in the scene) of Mng_Skills
	static T Skill<T>(string name, Action<T> set) where T : Component
	{
		// Unlike Author, no list tracks what has been set, so set runs on the prefab each time a
		// Play scene is built.
		T prefab = Prefab<T>("Prefabs/Skills/" + name);
		if(set != null)
			set(prefab);
		return prefab;
	}

	static GameObject MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		// The MainCamera tag is what Unity's Camera.main looks up.
		go.tag = "MainCamera";
		go.AddComponent<Camera>().fieldOfView = 60f;
		return go;
	}

	// ---- 4_Race ----

	static void Race()
	{
		GameObject camera = MainCamera();
		// The camera transform is linked before wiring, and the racers are made after it.
		Root<RaceManager>("RaceManager", r => r.Tf_Camera = camera.transform, r =>
		{
			r.racer = new Racer[4];
			for(int i = 0; i < r.racer.Length; i++)
			{
				GameObject go = new GameObject("Racer" + i);
				// The x position is -3 + 2i, so the four racers stand at -3, -1, 1 and 3: two
				// apart and centered on the origin.
				go.transform.position = new Vector3(-3f + 2f * i, 0f, 0f);
				r.racer[i] = go.AddComponent<Racer>();
			}
		});
	}
}
