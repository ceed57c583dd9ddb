/*
 * Sets up and runs one match scene. Awake resets the shared static gameState to WaitingStart and
 * hides the pause and record UI. Start picks a stage, builds the map, configures each Player from
 * GameData and spawns pets, animals and birds. It then either sets up a tutorial step or runs
 * StartInCoroutine, a camera intro that ends by calling Mng_Control.GameStart and showing the
 * Ready text. StartGame, Btn_Pause, ContinueGame and FinishGame then move gameState between Play,
 * Pause and Finish, and pausing also sets Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Static, so other scripts read the match state without a reference; Awake sets it back to
	/// WaitingStart on each scene load.
	/// </summary>
	public static GameState gameState;
	
	public GameObject GO_Pause;
	public GameObject GO_Wall;
	public SpriteText Lbl_Goal;
	
	void Awake()
	{
		gameState = GameState.WaitingStart;
		
		if(GO_Pause != null)
			GO_Pause.SetActive(false);
		
		// These two objects are used without a null check, so both must be assigned in the
		// Inspector.
		UI_Recording.SetActive(false);
		UI_RecordPlay.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		int StageIndex = 0;
		bool CanThrowByObjects = true;
		
		if(GameData.OnRankGame)
		{
			// The integer upper bound is exclusive, so a league value of 2 gives stage 0, 1 or 2.
			StageIndex = Random.Range(0, GameData.user.League.get() + 1);
		}
		else
		{
			// A missing key gives -1, which the clamp below turns into stage 0; a stored index
			// past the last stage is replaced with a random stage.
			StageIndex = PlayerPrefs.GetInt("StageIndex", -1);
			
			if(StageIndex >= VC_Function.GetMaxStage())
				StageIndex = Random.Range(0, VC_Function.GetMaxStage());
		}
		
		System.Collections.Generic.Dictionary<string, string> Dic_Param = new System.Collections.Generic.Dictionary<string, string>();
		Dic_Param.Add("RankGame", GameData.OnRankGame.ToString());
		Manager_Flurry.Instance.LogEvent("Play Type", Dic_Param);
		
		if(GameData.SRankType != SpecialRankType.None)
			Lbl_Goal.Text = Localization.instance.Get(Mng_Text.CombineString("SpecialRankExplanation", ((int)GameData.SRankType).ToString()));
		else
			Lbl_Goal.Text = string.Empty;
		
		// Bird removes the wall and Sniper keeps it, but both turn off every pet, animal and bird
		// spawn below.
		switch(GameData.SRankType)
		{
		case SpecialRankType.Bird:
			CanThrowByObjects = false;
			Destroy(GO_Wall);
			break;
			
		case SpecialRankType.Sniper:
			CanThrowByObjects = false;
			break;
		}
		
		// Clamps to the valid range, e.g. -1 becomes 0, and a rank-game league above the stage
		// count becomes the last stage.
		if(StageIndex < 0)
		{
			StageIndex = 0;
		}
		else if(StageIndex >= VC_Function.GetMaxStage())
		{
			StageIndex = VC_Function.GetMaxStage() - 1;
		}
		
		CreateMap(StageIndex);
		Mng_Spawner.instance.Init();
		
		Transform CameraStartTransform = null;
		Transform CameraEndTransform = null;
		
		Player[] AllPlayers = FindObjectsOfType(typeof(Player)) as Player[];
		
		for(int i = 0 ; i < AllPlayers.Length ; i++)
		{
			PlayerData Data;
			
			if(AllPlayers[i].Index == 0)
			{
				Data = GameData.GetMyPlayerData();
				
				// The local player's hit, critical, delay and last-shot values come from the
				// recorded AI values when AI_HitRate is positive, otherwise from opponentInfo.
				if(GameData.record.AI_HitRate > .0f)
				{
					Data.HitRate = GameData.record.AI_HitRate;
					Data.CriticalRate = GameData.record.AI_CriticalRate;
					Data.Delay = GameData.record.AI_Delay;
					Data.LastShot = GameData.record.AI_LastShot;
				}
				else
				{
					Data.HitRate = GameData.opponentInfo.HitRate;
					Data.CriticalRate = GameData.opponentInfo.CriticalRate;
					Data.Delay = GameData.opponentInfo.Delay;
					Data.LastShot = GameData.opponentInfo.LastShot;	
				}
				
				Mng_PlayData.instance.petLastShotUI[0].SetData(Data.pet0.TypeOfHead);
				Mng_PlayData.instance.petSkillUI[0].SetData(Data.pet0.Skill.get());
				Mng_PlayData.instance.petLastShotUI[1].SetData(Data.pet1.TypeOfHead);
				Mng_PlayData.instance.petSkillUI[1].SetData(Data.pet1.Skill.get());
				
				// The intro camera starts at the opponent and ends at the local player; if no
				// Player with that index exists the transform stays null and StartInCoroutine
				// fails on it.
				CameraEndTransform = AllPlayers[i].transform;
			}
			else
			{
				Data = GameData.opponentInfo;
				
				// Only the opponent's character model is built here; the local player is only
				// given its data.
				AllPlayers[i].CreateCharacter(Data.TrainerType, Data.TopPoint, Data.uniform.Type, Data.weapon.Type, Data.wrist.Type, Data.finger.Type);
				
				CameraStartTransform = AllPlayers[i].transform;
			}
			
			// playerDatas is indexed by Player.Index, so every index must fit that array.
			Mng_PlayData.instance.playerDatas[AllPlayers[i].Index].SetImage(Data);
			AllPlayers[i].SetData(Data.weapon, Data.uniform, Data.finger, Data.Level, Data.HitRate, Data.CriticalRate, Data.Delay, Data.LastShot, Data.TrainerType, Data.RuneDamage);
			
			if(CanThrowByObjects)
			{	
				// A negative TypeOfHead means no pet. Pet0 spawns at x = -1 and pet1 at x = 1;
				// side 0 is at z = -20 facing forward, the other side at z = 20 turned 180
				// degrees.
				if(Data.pet0.TypeOfHead >= 0)
				{
					Vector3 SpawnPos = Vector3.zero;
					Vector3 SpawnRot = Vector3.zero;
					
					if(AllPlayers[i].Index == 0)
					{
						SpawnPos = new Vector3(-1.0f, 0.0f, -20.00f);
						SpawnRot = Vector3.zero;
					}
					else
					{
						SpawnPos = new Vector3(-1.0f, 0.0f, 20.00f);
						SpawnRot = new Vector3(0.0f, 180.0f, 0.0f);
					}
					
					AIPet Pet = Instantiate(Resources.Load("Prefabs/AIPet", typeof(AIPet)), SpawnPos, Quaternion.Euler(SpawnRot)) as AIPet;
					
					if(Pet != null)
					{
						Pet.Init(AllPlayers[i].Index, StrikerType.Pet0, Data.pet0, Data.uniform, Data.wrist, Data.animal, Data.RuneDamage);
					}
				}
				
				if(Data.pet1.TypeOfHead >= 0)
				{
					Vector3 SpawnPos = Vector3.zero;
					Vector3 SpawnRot = Vector3.zero;
					
					if(AllPlayers[i].Index == 0)
					{
						SpawnPos = new Vector3(1.0f, 0.0f, -20.00f);
						SpawnRot = Vector3.zero;
					}
					else
					{
						SpawnPos = new Vector3(1.0f, 0.0f, 20.00f);
						SpawnRot = new Vector3(0.0f, 180.0f, 0.0f);
					}
					
					AIPet Pet = Instantiate(Resources.Load("Prefabs/AIPet", typeof(AIPet)), SpawnPos, Quaternion.Euler(SpawnRot)) as AIPet;
					
					if(Pet != null)
					{
						Pet.Init(AllPlayers[i].Index, StrikerType.Pet1, Data.pet1, Data.uniform, Data.wrist, Data.animal, Data.RuneDamage);
					}
				}
				
				// The animal and the bird use the same spawn point at z = ±21; the last Init
				// argument is true only for the bird.
				if(Data.animal.Type >= 0)
				{	
					Vector3 SpawnPos = Vector3.zero;
					Vector3 SpawnRot = Vector3.zero;
					
					if(AllPlayers[i].Index == 0)
					{
						SpawnPos = new Vector3(0.0f, 0.0f, -21.0f);
						SpawnRot = Vector3.zero;
					}
					else
					{
						SpawnPos = new Vector3(0.0f, 0.0f, 21.0f);
						SpawnRot = new Vector3(0.0f, 180.0f, 0.0f);
					}
					
					AIAnimal Animal = Instantiate(Resources.Load("Prefabs/AIAnimal", typeof(AIAnimal)), SpawnPos, Quaternion.Euler(SpawnRot)) as AIAnimal;
					
					if(Animal != null)
					{
						Animal.Init(AllPlayers[i].Index, Data.animal.Type, false);	
					}
				}
				
				if(Data.bird >= 0)
				{
					Vector3 SpawnPos = Vector3.zero;
					Vector3 SpawnRot = Vector3.zero;
					
					if(AllPlayers[i].Index == 0)
					{
						SpawnPos = new Vector3(0.0f, 0.0f, -21.0f);
						SpawnRot = Vector3.zero;
					}
					else
					{
						SpawnPos = new Vector3(0.0f, 0.0f, 21.0f);
						SpawnRot = new Vector3(0.0f, 180.0f, 0.0f);
					}
					
					AIAnimal Animal = Instantiate(Resources.Load("Prefabs/AIAnimal", typeof(AIAnimal)), SpawnPos, Quaternion.Euler(SpawnRot)) as AIAnimal;
					
					if(Animal != null)
					{
						Animal.Init(AllPlayers[i].Index, Data.bird, true);	
					}
				}
			}
		}
		
		// Mng_Control is initialised only after every player, pet and animal above exists.
		Mng_Control Controller = FindObjectOfType(typeof(Mng_Control)) as Mng_Control;
		
		if(Controller != null)
		{
			Controller.Init();
		}
		
		if(GameData.OnRankGame == false)
		{
			// Tutorial steps 3 and 4 skip the camera intro: the local player is tilted 7.5
			// degrees, the opponent and its pets are hidden and one enemy is spawned instead, so
			// Mng_Control.GameStart is not called from here.
			if(GameData.user.Tutorial == 3 || GameData.user.Tutorial == 4)
			{
				// Set Camera
				for(int i = 0 ; i < AllPlayers.Length ; i++)
				{
					if(AllPlayers[i].Index == 0)
						AllPlayers[i].transform.localEulerAngles = new Vector3(7.5f, 0.0f, 0.0f);	
					else
						AllPlayers[i].gameObject.SetActive(false);
				}
				
				AIPet[] AllPets = FindObjectsOfType(typeof(AIPet)) as AIPet[];
				
				if(AllPets != null && AllPets.Length > 0)
				{
					for(int i = 0 ; i < AllPets.Length ; i++)
					{
						if(AllPets[i].playerIndex != 0)
						{
							AllPets[i].gameObject.SetActive(false);
							AllPets[i].Tf_Arrow.gameObject.SetActive(false);
						}
					}
				}
				
				Mng_Spawner.instance.SpawnEnemy(new Vector3(0.5f, 0.0f, 21.0f));
				Mng_MessageBox.instance.ShowTutorial(GameData.user.Tutorial);
			}
			else
			{
				StartCoroutine( StartInCoroutine(CameraStartTransform, CameraEndTransform) );
			}
			
		}
		else
		{
			StartCoroutine( StartInCoroutine(CameraStartTransform, CameraEndTransform) );
		}
	}
	
	public GameObject UI_RecordPlay;
	public GameObject UI_Recording;
	
	void Click_BtnStartRecord()
	{
	}
	
	/// <summary>
	/// The terrain is always built; the object layer is added only when GraphicQuality is 0.
	/// </summary>
	void CreateMap(int MapIndex)
	{
		// Create Terrain
		string Name = Mng_Text.CombineString("MapTerrain", MapIndex.ToString());
		string BundleName = Mng_Text.CombineString("AssetBundle/MapTerrains/", Name);
		Instantiate(Manager_AssetBundle.instance.GetObject(BundleName, "Prefabs", Name, typeof(GameObject)), Vector3.zero, Quaternion.identity);
		
		if(Setting.GraphicQuality == 0)
		{
			// Create Objects
			Name = Mng_Text.CombineString("MapObject", MapIndex.ToString());
			BundleName = Mng_Text.CombineString("AssetBundle/MapObjects/", Name);
			Instantiate(Manager_AssetBundle.instance.GetObject(BundleName, "Prefabs", Name, typeof(GameObject)), Vector3.zero, Quaternion.identity);
		}
	}
	
	IEnumerator StartInCoroutine(Transform Tf_CameraStart, Transform Tf_CameraEnd)
	{
		// Play BGM
		Mng_Audio mngAudio = FindObjectOfType(typeof(Mng_Audio)) as Mng_Audio;
		if(mngAudio != null)
			mngAudio.PlayBGM();
		
		Mng_Spawner.instance.AutoSpawn();
		
		// Camera Start
		Camera.main.transform.position = Tf_CameraStart.TransformPoint(0.0f, 1.25f, 3.0f);
		Camera.main.transform.LookAt(Tf_CameraStart.TransformPoint(0.0f, 1.25f, 0.0f));
		yield return new WaitForSeconds(1.5f);
		
		// Camera Pet Pos
		Vector3 TargetPetPos = new Vector3(0.0f, 1.0f, 17.5f);
		
		while(true)
		{
			// Each step moves the camera by deltaTime × 6 of the remaining gap, e.g. 12% when
			// deltaTime is 0.02, so it eases in and the loop ends once within 0.15.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, TargetPetPos, Time.deltaTime * 6.0f);
			
			if(Vector3.Distance(Camera.main.transform.position, TargetPetPos) < 0.15f)
				break;
			
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(1.5f);
		
		// Camera End
		Vector3 cameraAngles = Camera.main.transform.eulerAngles;
		while(true)
		{
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, Tf_CameraEnd.position, Time.deltaTime * 6.0f);
			cameraAngles.x = Mathf.Lerp(cameraAngles.x, Tf_CameraEnd.eulerAngles.x, Time.deltaTime * 6.0f);
			Camera.main.transform.eulerAngles = cameraAngles;
			
			if(Vector3.Distance(Camera.main.transform.position, Tf_CameraEnd.position) < 0.1f)
				break;
			
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(0.25f);
		
		// GameStart
		Mng_Control controller = FindObjectOfType(typeof(Mng_Control)) as Mng_Control;
		
		if(controller != null)
		{
			controller.GameStart();
		}
		
		if(Lbl_Goal != null)
		{
			Destroy(Lbl_Goal.gameObject);
		}
		
		Instantiate(Resources.Load("Prefabs/Play/UI/Text_Ready"), Vector3.zero, Quaternion.identity);
	}
	
	public void StartGame()
	{
		UI_RecordPlay.SetActive(false);
		
		if(GameData.OnRankGame == false &&
			GO_Pause != null)
			GO_Pause.SetActive(true);
		
		gameState = GameState.Play;
		
		// Pet Timer Start		
		AIPet[] Pets = FindObjectsOfType(typeof(AIPet)) as AIPet[];
		
		if(Pets != null && Pets.Length > 0)
		{
			for(int i = 0 ; i < Pets.Length ; i++)
			{
				Pets[i].FindMyTeamOtherPet();
				Pets[i].BeRandomState();
			}
		}
	}
	
	public void FinishGame()
	{
		// Repeated calls return here, so cleanup and the result popup happen once per match.
		if(gameState == GameState.Finish)
			return;
		
		gameState = GameState.Finish;
		
		if(GO_Pause != null)
			GO_Pause.SetActive(false);
		
		MessageBox_Pause Pause = FindObjectOfType(typeof(MessageBox_Pause)) as MessageBox_Pause;
		if(Pause != null)
		{
			Destroy(Pause.gameObject);
		}
		
		Mng_Control mngControl = FindObjectOfType(typeof(Mng_Control)) as Mng_Control;
		
		if(mngControl != null)
		{
			// The logged stage is read again from PlayerPrefs rather than the index Start used, so
			// a rank game logs whatever value is stored.
			if(mngControl.MyPlayer.IsBot)
			{
				int StageIndex = PlayerPrefs.GetInt("StageIndex", -1);
				
				System.Collections.Generic.Dictionary<string, string> Dic_Param = new System.Collections.Generic.Dictionary<string, string>();
				Dic_Param.Add("Stage", StageIndex.ToString());
				
				Manager_Flurry.Instance.LogEvent("Func_AutoFire", Dic_Param);
			}
			
			mngControl.SetActive(false);
		}
		
		// Invoke runs on scaled time, so the popup appears about one second after the finish.
		Invoke("CreatePopupGameResult", 1.0f);
	}
	
	void CreatePopupGameResult()
	{
		MessageBox_Pause Pause = FindObjectOfType(typeof(MessageBox_Pause)) as MessageBox_Pause;
		if(Pause != null)
		{
			Destroy(Pause.gameObject);
		}
		
		Instantiate(Resources.Load("Prefabs/Play/UI/Text_GameResult"), Vector3.zero, Quaternion.identity);
	}
	
	void Btn_Pause()
	{
		// At most one pause box exists at a time, and rank games cannot be paused.
		MessageBox_Pause Pause = FindObjectOfType(typeof(MessageBox_Pause)) as MessageBox_Pause;
		if(Pause != null)
		{
			return;
		}
		
		if(gameState != GameState.Play || GameData.OnRankGame)
			return;
		
		// Freezing scaled time stops timed gameplay until ContinueGame sets the scale back to 1.
		Time.timeScale = 0.0f;
		gameState = GameState.Pause;
		
		Instantiate(Resources.Load("MessageBox/MessageBox_Pause"), Vector3.zero, Quaternion.identity);
	}
	
	public void ContinueGame()
	{			
		Time.timeScale = 1.0f;
		gameState = GameState.Play;
	}
}
