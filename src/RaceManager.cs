using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaceManager : MonoBehaviour {
	
	public Transform Tf_FinishLine;
	
	public PackedSprite PS_Texture;
	public SpriteText Lbl_Name;
	public SpriteText Lbl_PetRank;
	public SpriteText Lbl_Distance;
	
	public bool OnRace = false;
	
	public Racer[] racer;
	/// <summary>
	/// Slot in racer that holds the player's pet, picked at random in Start.
	/// </summary>
	int MyIndex;
	
	public Transform Tf_Camera;
	public int CameraType;
	public Vector3 CameraPos;
	
	public Transform Tf_Arrow;
	
	AudioSource AS_BGM;
	
	float Distance;
	
	void Start () 
	{
		Distance = 500f;
		Tf_FinishLine.transform.position = new Vector3(0, 0, Distance);
		
		if(Setting.BGMState == 1)
		{
			#region BGM
			AS_BGM = gameObject.AddComponent("AudioSource") as AudioSource;
			if(AS_BGM.clip == null)
			{
				string BGM_Path = "BGM_Play0";
				string BGM = Mng_Text.CombineString("AssetBundle/BGM/", BGM_Path);
				AS_BGM.clip = Manager_AssetBundle.instance.GetObject(BGM, "Prefabs", BGM_Path, typeof(AudioClip)) as AudioClip;
			}
			AS_BGM.panLevel = 0;
			AS_BGM.loop = true;
			AS_BGM.volume = 0.2f;
			AS_BGM.playOnAwake = false;
			AS_BGM.Play();
			#endregion
		}
		
		MyIndex = Random.Range(0, racer.Length);
		for(int i=0; i<racer.Length; i++)
		{
			if(MyIndex != i)
			{
				int headType = 0;
				// Redraws head types until one's class does not exceed the highest allowed pet
				// class. The loop only ends if at least one type in 0–164 qualifies.
				while(true)
				{
					headType = Random.Range(0, 165);
					if(AbilityData.GetPetClass(headType) <= VC_Function.GetMaxClassOfPets())
						break;
				}//while
				// The +1 makes the leg range include the maximum, because integer Random.Range
				// excludes its upper bound.
				racer[i].CreatePet(headType, Random.Range(0, VC_Function.GetMaxPetLegType()+1), 
					Random.Range(0, 10), Random.Range(0, 0.5f));
			}
			else
			{
				Pet myPet = GameData.pets[GameData.GetPetIndex(GameData.GetSelectedPetCode(0))];
				racer[i].CreatePet(myPet.TypeOfHead, myPet.TypeOfLeg.get(), 
							GameData.SelectedUniformType, myPet.GetRateRuneDamage());
				Lbl_Name.Text = Mng_Text.GetPetName(myPet.TypeOfHead);
				
				PS_Texture.SetUVs(new Rect(0, 0, 1, 1));
				
				string TextureName = Mng_Text.CombineString("Txt_Pet", myPet.TypeOfHead.ToString());
				string TextureAssetPath = Mng_Text.CombineString("AssetBundle/Textures/", TextureName);
				PS_Texture.SetTexture(Manager_AssetBundle.instance.GetObject(TextureAssetPath, "Prefabs", 
					TextureName, typeof(Texture2D)) as Texture2D);
				PS_Texture.SetUVs(new Rect(0, 0, 1, 1));
				
				RenewCameraType();
				RenewCameraPos(true);
			}
		}
		
		Lbl_PetRank.Text = Localization.instance.Get("ReadyToRace");
		Invoke("StartRace", 7f);
	}
	
	void StartRace()
	{
		OnRace = true;
		FrequentFunction.PlayOneShotAudio("Audio/Weapon/SniperGun"+Random.Range(0, 2).ToString());
		StartCoroutine(ChangeRacerSpeedInCoroutine());
		for(int i=0; i<racer.Length; i++)
			racer[i].StartRun();
	}
	
	/// <summary>
	/// Every 1–3 seconds each racer gets a speed between 12 and 14, and the racer in last place
	/// gets the top speed of 14. OnRace is checked only after each wait, so the loop ends within
	/// one interval after the race finishes.
	/// </summary>
	IEnumerator ChangeRacerSpeedInCoroutine()
	{
		while(true)
		{
			for(int i=0; i<racer.Length; i++)
			{
				racer[i].SetSpeed(Random.Range(12f, 14f));
				// Last place means every other racer is strictly ahead, so when two racers tie at
				// the back neither gets the boost.
				if(GetRank(i) == racer.Length)
					racer[i].SetSpeed(14f);
			}
			yield return new WaitForSeconds(Random.Range(1f, 3f));
			
			if(!OnRace)
				break;
		}
	}
	
	void FixedUpdate () 
	{
		// The arrow updates even before the race starts. Copying the camera's angles with zero
		// roll keeps it upright and facing the camera.
		Tf_Arrow.position = racer[MyIndex].transform.TransformPoint(0, 2.5f, 0);
		Vector3 arrowAngles = Camera.main.transform.eulerAngles;
		arrowAngles.z = 0;
		Tf_Arrow.eulerAngles = arrowAngles;
		
		if(!OnRace)
			return;
		
		RenewCameraPos(true);
		
		Lbl_PetRank.Text = string.Format(Localization.instance.Get("MyRankInRace"), GetRank(MyIndex));
		Lbl_Distance.Text = string.Format(Localization.instance.Get("RaceDistance"), (Distance-racer[MyIndex].transform.position.z).ToString("N0"));
		
		CheckWinner();
	}
	
	void RenewCameraType()
	{
		CameraPos = new Vector3(5, 5, 4);
	}
	
	/// <summary>
	/// Follows the racer with the greatest z, keeping the first such index on ties. The x offset is
	/// dropped so the camera stays centred on the track. Immediately snaps the camera to the
	/// target, and otherwise it moves a deltaTime-based fraction of the way each call.
	/// </summary>
	void RenewCameraPos(bool Immediately)
	{
		int FocusIndex = 0;
		for(int i=0; i<racer.Length; i++)
		{
			if(racer[FocusIndex].transform.position.z < racer[i].transform.position.z)
				FocusIndex = i;
		}
		
		Vector3 focusPos = racer[FocusIndex].transform.position;
		focusPos.x = 0;
		
		if(!Immediately)
		{
			Tf_Camera.position = Vector3.Lerp(Tf_Camera.position, focusPos+CameraPos, Time.deltaTime*5);
		}
		else
			Tf_Camera.position = focusPos + CameraPos;
		
		Tf_Camera.LookAt(focusPos+Vector3.up, Vector3.up);
	}
	
	/// <summary>
	/// Rank is 1 plus the number of racers strictly further along z, so tied racers share a rank.
	/// Example: z values 10, 20, 20 give ranks 3, 1, 1.
	/// </summary>
	int GetRank(int racerIndex)
	{
		int Rank = 1;
		for(int i=0; i<racer.Length; i++)
		{
			if(i != racerIndex)
			{
				if(racer[racerIndex].transform.position.z < racer[i].transform.position.z)
					Rank++;
			}
		}
		return Rank;
	}
	
	/// <summary>
	/// A racer wins only once past the line with no one ahead. Among tied leaders the lowest index
	/// wins, because the loop stops at the first match.
	/// </summary>
	void CheckWinner()
	{
		for(int i=0; i<racer.Length; i++)
		{
			if(racer[i].transform.position.z > Distance && GetRank(i) == 1)
			{
				FinishRace(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// The OnRace guard makes repeat calls do nothing. Clearing it stops the updates in FixedUpdate
	/// and ends the speed coroutine after its current wait.
	/// </summary>
	public void FinishRace(int WinnerIndex)
	{
		if(!OnRace)
			return;
		
		OnRace = false;
		
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		parameter.Add("Rank", GetRank(MyIndex).ToString());
		Manager_Flurry.Instance.LogEvent("Func_Race", parameter);
		
		Lbl_Distance.Text = string.Format(Localization.instance.Get("RaceDistance"), "0");
		
		if(WinnerIndex == MyIndex)
		{
			int Reward = 1;
			string Sender = Localization.instance.Get("Mailbox_Sender_Race");
			string Message = string.Format(Localization.instance.Get("Mailbox_Message_Race"), Reward.ToString());
			// The winner receives a mailbox gift of one cash unit.
			GameData.AddGift( (int)GiftType.Cash, Reward, Sender, Message, 90, string.Empty, string.Empty );
			
			if(Mng_MessageBox.instance != null)
				Mng_MessageBox.instance.CreateMessageBox_GoToMailbox((int)GiftType.Cash, Reward, Localization.instance.Get("WinInRace"), gameObject, "GoToMain");
			
			FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");
		}
		else
		{
			FrequentFunction.PlayOneShotAudio("Audio/Etc/FailVaporize");
			
			Mng_MessageBox.instance.CreateMessageBox_OK(string.Format(
				Localization.instance.Get("LoseInRace"), GetRank(MyIndex).ToString("N0")),
				gameObject, "GoToMain");
		}
	}
	
	/// <summary>
	/// Named as the callback in both message boxes. It loads the main menu scene.
	/// </summary>
	void GoToMain()
	{
		Application.LoadLevel("2_MainMenu");
	}
}
