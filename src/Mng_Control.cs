/*
 * Drives the player's first-person hands, aiming and firing. Each fixed step it reads a mouse or
 * touch drag and turns it into pitch and yaw on MyPlayer's transform, with yaw held within 75
 * degrees of forward. Fire and zoom-slider delegates pass input through checks on game state,
 * isActive and the player's state, then call Player or change both cameras' field of view. A shot
 * starts coroutines that flash the muzzle, pulse the hand and scope scale, and kick pitch up and
 * back; with the sniper gun this is followed by a reload hand motion. FixedUpdate also watches the
 * player's Ready/Reload state to hide the reload bar, put back a reserved aim and let bot mode
 * fire on its own. Init ends by hiding Tf_Hands, which GameStart shows again, so GameStart is
 * expected to follow Init.
 */
using UnityEngine;
using System.Collections;

public class Mng_Control : MonoBehaviour {

	
	public Player		MyPlayer;
	public Camera		CameraPlayUI;						// 플레이 UI 관련 카메라
	public GameObject	CameraWeapon;						// 무기 렌더 관련 카메라
	
	public Transform	Tf_Hands;
	public Transform	Tf_LeftHand;						// 회전에 의해 왼손 손목 조절
	public Transform	Tf_Weapon;
	public Transform	Tf_Wrist;
	public Transform	Tf_Finger;
	
	public Transform	Tf_Zoom;							// 줌 상태일 때의 Tf_Hands의 위치, 각도
	public Transform	Tf_Reload;							// 스나이퍼 총에서 제어용
	public Transform	Tf_Normal;	


	public UIButton		Btn_Zoom;
	public UIButton		Btn_Fire;
	public UIButton		Btn_Grenade;
	public UIButton		Btn_Booster;
	
	public UISlider		SD_Zoom;
	
	public PackedSprite	PS_Booster;
	
	
	public UIButton		Btn_AutoFire;
	public GameObject	GO_AutoFireActive;
	public GameObject	Lbl_AutoFiring;
	
	
	public Transform	Tf_ThumbArea;
	public Transform	Tf_ThumbFinger;

	public GameObject	GO_ScopeDot;
	public GameObject	GO_ScopeDefault;
	public GameObject	GO_ScopeSniperGun;

	public GameObject	GO_Muzzle;											// 사격할 때 총구 플래시 작용 부분

	
	public UIProgressBar	Prg_Reload;										// 재장전 중일 때의 ProgressBar에 의한 표시
	
	public LayerMask	layerMask;
	

	/// <summary>
	/// Gates firing, aiming and drag input; RenewAutoFireUI sets it to the opposite of bot mode.
	/// </summary>
	public bool			isActive;
	/// <summary>
	/// Screen rectangle in which a press can start or continue a drag; Init makes it the whole
	/// screen.
	/// </summary>
	private Rect		areaAvailable;
	/// <summary>
	/// -1 means no drag is being tracked; the mouse path stores 0 and the touch path stores the
	/// touch's fingerId.
	/// </summary>
	private int			lastFingerId = -1;

	private Vector2		positionInitialThumbArea;
	/// <summary>
	/// Previous drag point in centre-origin coordinates, used to work out each step's delta.
	/// </summary>
	private Vector2		lastFingerPos;
	private Touch		touch;
	private Vector2		touchPositionFinger;

	private bool 		isHitOnRect;
	/// <summary>
	/// Cleared each step with input and set only when the chosen touch starts or continues a drag;
	/// if it is still false after the checks, tracking resets.
	/// </summary>
	private bool		hasTouchOnButton;

	private bool		IsMobile;
	
	/// <summary>
	/// Keeps Reset from running on every idle step; cleared as soon as input is seen.
	/// </summary>
	private bool 		isResetPreviously = true;




	private float		InitialZoomValueOfCamera;					// 사진을 초기화할 때의 FlieldOfView의 값
	public bool			OnAim;																			// 스나이퍼 모드로 들어가 있는 상태인가?
	private bool		IsReservedSniperMode;															// 스나이퍼 모드에 들어갈 예정인가?
	private bool		InRebound;																		// 사격 시 튕겨나가는 도중인가?
	
	public float		MinZoomValue;																	// 슬라이드 바가 0일 때의 Zoom값
	public float		MaxZoomValue;																	// 슬라이드 바가 1일 때의 Zoom값
	public float		RotSpeedInSniperMode;															// 스나이퍼 모드일 때 회전 스피드 비율
	public float 		RotSpeedInNormalMode;															// 보통 일반 상태일 때 회전 스피드 비율
	
	/// <summary>
	/// Set per weapon by RefreshController; it is both the upward kick speed in degrees per second
	/// and, times 0.01, the total kick target.
	/// </summary>
	private float		ReboundPower;																	// 사격 시 튕겨나가는 정도

	private HandAnimationType	HandAnimState;															// 현재 무기 모션 상태

	private Vector2		fingerDelta;																	// 손가락 방향 벡터

	private float		CurrentZoomValue;																// 현재 Zoom이 되어 있는 정도
	
	/// <summary>
	/// Charged only when bot mode is switched off, so 4 gives four on/off uses before the button
	/// hides.
	/// </summary>
	private int			CountAutoFire;																	// 무료로 자동 전투 가능한 횟수

	void Awake()
	{
		CountAutoFire = 4;
	}
	public void GameStart()
	{
		Tf_Hands.gameObject.SetActive(true);
		SetActive(true);
		
		// 카메라를 플레이어에 고정
		Camera.main.transform.parent = MyPlayer.transform;
		Camera.main.transform.localPosition = Vector3.zero;
		Camera.main.transform.localRotation = Quaternion.identity;
	}
	
	public void SetActive(bool ActiveState)
	{
		isActive = ActiveState;
	}
	
	public void Init()
	{
		isActive = false;

		IsMobile = false;	
		
		// With IsMobile true, FixedUpdate takes the touch path for a human player.
		IsMobile = true;

		positionInitialThumbArea = new Vector2 (Tf_ThumbArea.position.x * Screen.width, Tf_ThumbArea.position.y * Screen.height);

		areaAvailable.x = 0;												// TouchPad의 끝 부분으로부터의 거리
		areaAvailable.y = 0;
		areaAvailable.width = Screen.width ;
		areaAvailable.height = Screen.height;
		
		
		// 사용자의 터치 감도 설정
		RotSpeedInNormalMode *= (0.5f + Setting.ControlSensitivity);								// 보통 일반 상태일 때 회전 스피드 비율 (사용자 타 감도에 따라 변동)

		// Must be read before RefreshSDZoom overwrites fieldOfView, since StopAimMode restores
		// this value.
		InitialZoomValueOfCamera = Camera.main.fieldOfView;
		SD_Zoom.Value = 0.5f;																		// 초기 시작 때 조준 정도 : 절반
		RefreshSDZoom();																			// 조준
		
		StopAimMode(true);																			// 스나이퍼 모드 종료
		
		// Clears any tracked finger so the first press starts a fresh drag.
		Reset();
		
		// 총구 불꽃 표시
		GO_Muzzle.SetActive(false);
		
		Btn_Fire.AddInputDelegate(this.BtnFireDelegate);

		SD_Zoom.AddInputDelegate(this.SliderZoomDelegate);
		
		// UI 초기화
		SD_Zoom.gameObject.SetActive(false);
		Prg_Reload.gameObject.SetActive(false);
		Btn_Grenade.gameObject.SetActive(false);
		Btn_Booster.gameObject.SetActive(false);

		PS_Booster.SetSize(Screen.width, Screen.height);
		PS_Booster.gameObject.SetActive(false);
		
		Btn_AutoFire.gameObject.SetActive(false);
		
		// The auto-fire button is offered only outside rank games and when the stored stage index
		// is below the user's level.
		if (!GameData.OnRankGame)
		{
			int PlayableStage = PlayerPrefs.GetInt("StageIndex", 0);
			if(PlayableStage < GameData.user.GetLevel()) 
			{
				Btn_AutoFire.gameObject.SetActive(true);
			}
		}
		// Sets isActive from bot mode, so for a human player it undoes the false set at the top of
		// Init.
		RenewAutoFireUI();
		SetMyArmWeapon();
		// Fixes per-weapon zoom range, rebound and aim rotation speed, and resets the slider to
		// its midpoint.
		RefreshController();
	}

	/// <summary>
	/// Names are built as prefix plus type number, e.g. weapon type 3 gives "WeaponH3" under
	/// "AssetBundle/WeaponH/". A negative Type skips that piece, and the arm texture is applied
	/// only if the left hand has a MeshRenderer.
	/// </summary>
	private void SetMyArmWeapon()
	{
		PlayerData pData = GameData.GetMyPlayerData();
		MeshRenderer mRenderer = Tf_LeftHand.GetComponentInChildren<MeshRenderer>();
		
		if(mRenderer != null)
		{
			string AccName = Mng_Text.CombineString("Txt_Arm", pData.TrainerType.ToString());
			string AccBundleName = Mng_Text.CombineString("AssetBundle/Textures/", AccName);
			Texture asset = (Texture2D)Manager_AssetBundle.instance.GetObject(AccBundleName, "Prefabs", AccName, typeof(Texture2D));			

			mRenderer.material.mainTexture = asset;
		}
		
		if (pData.weapon.Type >= 0)
		{
			string WeaponName = Mng_Text.CombineString("WeaponH", pData.weapon.Type.ToString());
			string BundleName = Mng_Text.CombineString("AssetBundle/WeaponH/",WeaponName);
			// The spawn position and rotation only matter until Customize resets the local
			// transform after parenting.
			GameObject model = Instantiate(
				Manager_AssetBundle.instance.GetObject(BundleName, "Prefabs", WeaponName, typeof(GameObject)),
				Tf_Weapon.position, Tf_Weapon.localRotation) as GameObject;
			if(model != null)
			{
				model.transform.parent = Tf_Weapon;
				Customize(model);
			}
		}
		
		if (pData.wrist.Type >= 0)
		{
			string WeaponName = Mng_Text.CombineString("Wrist", pData.wrist.Type.ToString());
			string BundleName = Mng_Text.CombineString("AssetBundle/Wrists/",WeaponName);
			GameObject model = Instantiate(
				Manager_AssetBundle.instance.GetObject(BundleName, "Prefabs", WeaponName, typeof(GameObject)),
				Tf_Wrist.position, Tf_Wrist.localRotation) as GameObject;
			if(model != null)
			{
				model.transform.parent = Tf_Wrist;
				Customize(model);
			}
		}
		
		if (pData.finger.Type >= 0)
		{
			string WeaponName = Mng_Text.CombineString("Finger", pData.finger.Type.ToString());
			string BundleName = Mng_Text.CombineString("AssetBundle/Fingers/",WeaponName);
			GameObject model = Instantiate(
				Manager_AssetBundle.instance.GetObject(BundleName, "Prefabs", WeaponName, typeof(GameObject)),
				Tf_Finger.position, Tf_Finger.localRotation) as GameObject;
			if(model != null)
			{
				model.transform.parent = Tf_Finger;
				Customize(model);
			}
		}
		// Hands stay hidden until GameStart turns them back on.
		Tf_Hands.gameObject.SetActive(false);
		
		MyPlayer.muzzle = GO_Muzzle.GetComponent<Muzzle>();
	}
	
	/// <summary>
	/// Zeroes the model's local offset and rotation under its anchor and puts the model and all its
	/// descendants, root included, on layer 10.
	/// </summary>
	private void Customize(GameObject GO)
	{
		GO.transform.localScale = Vector3.one;
		GO.transform.localPosition = Vector3.zero;
		GO.transform.localRotation = Quaternion.identity;
		
		Transform[] Tfs = GO.GetComponentsInChildren<Transform>();
		if(Tfs != null)
		{
			for(int i=0;i<Tfs.Length;i++)
			{
				Tfs[i].gameObject.layer = 10;
			}
		}
	}
	
	private void BtnFireDelegate(ref POINTER_INFO ptr)
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		// Reacts to NO_CHANGE and DRAG events while held; ClickBtn_Fire's checks on isActive,
		// player state and bot mode decide whether a shot happens.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			ClickBtn_Fire();
		}
	}
	
	private void SliderZoomDelegate(ref POINTER_INFO ptr)
	{
		if (GameManager.gameState != GameState.Play)
			return;
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			RefreshSDZoom();
		}
	}
	
	/// <summary>
	/// Writing HandAnimState first makes any older copy of this coroutine fail its loop test and
	/// stop. The Ready branch also stops if OnAim changes from the value it captured. The lerp
	/// factor Time.deltaTime * 20 moves 0.4 of the remaining gap per step at a 0.02 s step, and the
	/// hands snap into place within 0.005.
	/// </summary>
	private IEnumerator MoveHandsInCoroutine(HandAnimationType animType)
	{
		HandAnimState = animType;
		Transform Target;
		
		if(animType == HandAnimationType.Ready)
		{
			bool mode = OnAim;
			bool HideWeaponCam = false;
			
			if(mode || IsReservedSniperMode)
			{
				if(MyPlayer.weaponType == WeaponType.SniperGun)
				{
					HideWeaponCam = true;
				}
				Target = Tf_Zoom;
			}
			else
			{
				Target = Tf_Normal;
			}
			
			while(mode == OnAim && HandAnimState == HandAnimationType.Ready)
			{
				Tf_Hands.position = Vector3.Lerp(Tf_Hands.position, Target.position, Time.deltaTime * 20);
				Tf_Hands.rotation = Quaternion.Lerp(Tf_Hands.rotation, Target.rotation, Time.deltaTime * 20);
				if(Vector3.Distance(Tf_Hands.position, Target.position) < 0.005f)
				{
					Tf_Hands.position = Target.position;
					Tf_Hands.rotation = Target.rotation;
					break;
				}
				yield return new WaitForFixedUpdate();
				
			}
			// The weapon camera is hidden only for the sniper gun and only if the aim state still
			// matches; StopAimMode turns it back on.
			if(HideWeaponCam && mode == OnAim)
			{
				CameraWeapon.SetActive(false);
			}
		}
		else
		{
			Target = Tf_Reload;
			while(HandAnimState == HandAnimationType.Reload)
			{
				Tf_Hands.position = Vector3.Lerp(Tf_Hands.position, Target.position, Time.deltaTime * 20);
				Tf_Hands.rotation = Quaternion.Lerp(Tf_Hands.rotation, Target.rotation, Time.deltaTime * 20);
				if(Vector3.Distance(Tf_Hands.position, Target.position) < 0.005f)
				{
					Tf_Hands.position = Target.position;
					Tf_Hands.rotation = Target.rotation;
					break;
				}
				yield return new WaitForFixedUpdate();
			}
			
			// 물리량을 z축에 방향으로 조작하여 총이 손잡이 안에서 들썩이는 것을 유도해낸다.
			
			if(MyPlayer.weaponType == WeaponType.SniperGun)
			{
				// Example: 1.0 s left gives 2 legs (4 if over 1.3 s), RestTime = 1.0 - 0.3 - 0.2 =
				// 0.5 and speed = 0.175 / 0.5 * 2 = 0.7. The two 0.175 legs then take 0.5 s, so
				// with the 0.2 s pause the shake ends 0.3 s before NextReadyTime.
				if((MyPlayer.NextReadyTime - Mng_Timer.PlayTime) > 0.3f)
				{
				
					Vector3 OriginPos = Tf_LeftHand.localPosition;
					float ShakingDistance = 0.175f;
					int UpAndDownCount = 2;
					if(MyPlayer.NextReadyTime - Mng_Timer.PlayTime > 1.3f)
					{
						UpAndDownCount = 4;
					}
					float ShakingDelayTime = 0.2f;
					int Direction = -1;
					float RestTime = MyPlayer.NextReadyTime - (Mng_Timer.PlayTime + 0.3f + ShakingDelayTime * (UpAndDownCount-1));
					float shakingSpeed = ShakingDistance / RestTime * UpAndDownCount;
					float AccumulatedDistance = 0;
					if(RestTime > 0)
					{	
						while(HandAnimState == HandAnimationType.Reload && UpAndDownCount > 0)
						{
							Tf_LeftHand.Translate(Tf_Reload.forward * Direction * shakingSpeed * Time.deltaTime, Space.World);
							AccumulatedDistance += shakingSpeed * Time.deltaTime;
							if(AccumulatedDistance > ShakingDistance)
							{
								// Each leg reverses direction; the reload sound plays when the
								// remaining leg count is odd, i.e. after the first leg of two, or
								// the first and third of four.
								Direction *= -1;
								AccumulatedDistance = 0;
								UpAndDownCount --;
								
								
								if(UpAndDownCount > 0)
								{
									if(UpAndDownCount % 2 == 1)
									{
										FrequentFunction.PlayOneShotAudio("Audio/Weapon/Reload");
									}
									yield return new WaitForSeconds(ShakingDelayTime);
								}
							}
							yield return new WaitForFixedUpdate();
						}
						// Restores the left hand even if the reload state ended mid-shake.
						Tf_LeftHand.localPosition = OriginPos;
					}
				}
			}	
		}
	}
	
	// 스나이퍼 모드 버튼을 클릭했을 시 작동
	private void Btn_SniperMode ()
	{
		if(GameManager.gameState != GameState.Play || MyPlayer.IsBot)
		{
			return;
		}
		
		// Aim cannot be toggled while the rebound coroutine is running.
		if(!isActive || InRebound)
		{
			return;
		}
		
		// OnAime값에 따라 ZoomIn, Out
		if (OnAim)
		{
			StopAimMode(true);
		}
		else
		{
			StartAimMode(true);
		}
	}
	
	// 스나이퍼 모드 시작
	private void StartAimMode(bool PlayHandAnim)
	{
		// Aim starts only while the player is Ready, so a reserved aim waits for the reload to
		// finish.
		if(!isActive || MyPlayer.playerState != PlayerState.Ready)
		{
			return;
		}
		Zoom(PlayHandAnim);
	}

	/// <summary>
	/// Unlike StartAimMode this has no checks. It clears the reservation and applies the
	/// slider-derived CurrentZoomValue to both cameras.
	/// </summary>
	public void Zoom (bool PlayHandAnim)
	{
		
		OnAim = true;
		IsReservedSniperMode = false;
		
		// 저격 총일 때는 저격총 조준기가 보이도록
		if (MyPlayer.weaponType == WeaponType.SniperGun)
		{
			GO_ScopeDefault.SetActive(false);
			GO_ScopeDot.SetActive(false);
			GO_ScopeSniperGun.SetActive(true);
		}
		
		// UI의 GunZoomer(슬라이드 바) 가동
		if(GameManager.gameState == GameState.Play)
			SD_Zoom.gameObject.SetActive(true);
		
		// 카메라와 조준 정도 셋팅
		Camera.main.fieldOfView = CurrentZoomValue;
		CameraPlayUI.fieldOfView = CurrentZoomValue;
		
		// 무기에 따라 장전, 조준 효과음
		switch(MyPlayer.weaponType)
		{
			case WeaponType.AssaultRifle :
			case WeaponType.SniperGun :
				// Appends the value from GetRandomValue(0,2) to the clip path to pick a zoom sound
				// variant.
				FrequentFunction.PlayOneShotAudio("Audio/Weapon/GunZoom" + FrequentFunction.GetRandomValue(0,2));
				break;
		}
		
		if(PlayHandAnim)
			StartCoroutine(MoveHandsInCoroutine(HandAnimationType.Ready));
	}
	
	// 스나이퍼모드 끝
	public void StopAimMode(bool PlayHandAnim)
	{
		OnAim = false;

		// Undoes the hiding that MoveHandsInCoroutine applies to the weapon camera when the sniper
		// gun aims.
		if(!CameraWeapon.activeInHierarchy)
		{
			CameraWeapon.SetActive(true);
		}

		if(MyPlayer.weaponType == WeaponType.SniperGun)
		{
			GO_ScopeDot.SetActive(false);
		}
		else
		{
			GO_ScopeDot.SetActive(true);
		}
		
		
		GO_ScopeDefault.SetActive(true);
		GO_ScopeSniperGun.SetActive(false);
		
		SD_Zoom.gameObject.SetActive(false);
		
		// Restores the field of view measured in Init.
		Camera.main.fieldOfView = InitialZoomValueOfCamera;
		CameraPlayUI.fieldOfView = InitialZoomValueOfCamera;
		if(PlayHandAnim)
			StartCoroutine(MoveHandsInCoroutine(HandAnimationType.Ready));
	}
	
	void ClickBtn_Auto()
	{
		if(CountAutoFire <= 0)
		{
			return;
		}
		
		// Switching to bot mode also sets isActive false through RenewAutoFireUI, so manual input
		// is ignored while the bot fires.
		MyPlayer.IsBot = !MyPlayer.IsBot;
		MyPlayer.RenewAINextFireTime(0.9f, 1.1f);
		RenewAutoFireUI();
		
		FrequentFunction.PlayOneShotAudio("Audio/Play/AutoFire");
		
		if(!MyPlayer.IsBot)
		{
			CountAutoFire--;
			if(CountAutoFire <= 0)
			{
				Btn_AutoFire.gameObject.SetActive(false);			
			}
		}
		
	}
	private void RenewAutoFireUI()
	{
		if(MyPlayer.IsBot)
		{
			GO_AutoFireActive.SetActive(true);
			Lbl_AutoFiring.SetActive(true);
			SetActive(false);
		}
		else
		{
			GO_AutoFireActive.SetActive(false);
			Lbl_AutoFiring.SetActive(false);
			SetActive(true);
		}
	}
	void ClickBtn_Fire ()
	{
		if(!isActive || MyPlayer.playerState != PlayerState.Ready || MyPlayer.IsBot)
		{
			return;
		}

		Fire();
	}
	
	/// <summary>
	/// The coroutines run side by side; the scope pulse runs only when the default scope is
	/// showing. The reload bar shown here is hidden by FixedUpdate once the player is Ready.
	/// </summary>
	public void Fire()
	{
		MyPlayer.Fire();
		
		StartCoroutine(MuzzleInCoroutine());
		StartCoroutine(ResizeHandsInCoroutine());
		StartCoroutine(ReboundInCoroutine());
		
		if(GO_ScopeDefault.activeInHierarchy)
		{
			StartCoroutine(ResizeScopeInCoroutine());
		}
		
		RefreshPrgReload();
		Prg_Reload.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Same visual feedback as Fire but calls FireGun and leaves the reload bar and scope pulse
	/// alone.
	/// </summary>
	public void TutoFire()
	{
		MyPlayer.FireGun();

		StartCoroutine(MuzzleInCoroutine());
		StartCoroutine(ResizeHandsInCoroutine());
		StartCoroutine(ReboundInCoroutine());
	}
	
	private IEnumerator ResizeScopeInCoroutine()
	{
		
		// 총을 쏜 이후에 조준기가 커진 후 다시 원래 크기로 돌아온다.
		
		float scopeScale = 1;
		while (true)
		{
			// At a 0.02 s step scale grows 0.3 per step, 1 to 2.2 in four steps, then shrinks 0.24
			// per step; it stops early if the scope is hidden.
			scopeScale += Time.deltaTime * 15;
			GO_ScopeDefault.transform.localScale = Vector3.one * scopeScale;
			if (scopeScale > 2 || !GO_ScopeDefault.activeInHierarchy)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		while (true)
		{
			scopeScale -= Time.deltaTime * 12;
			GO_ScopeDefault.transform.localScale = Vector3.one * scopeScale;
			if (scopeScale <= 1 || !GO_ScopeDefault.activeInHierarchy)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		GO_ScopeDefault.transform.localScale = Vector3.one;
	}
	
	
	private IEnumerator MuzzleInCoroutine()
	{
		// 총구 불꽃 머리를 빙글빙글 돌며 나온다는 느낌 주기
		GO_Muzzle.transform.localScale = Vector3.one * FrequentFunction.GetRandomValue(1.0f, 1.5f);
		Vector3 angle = GO_Muzzle.transform.localEulerAngles;
		angle.z = FrequentFunction.GetRandomValue(0f, 360.0f);
		GO_Muzzle.transform.localEulerAngles = angle;
		GO_Muzzle.SetActive(true);	
		
		yield return new WaitForSeconds(0.05f);
		
		// 끄기
		GO_Muzzle.SetActive(false);
	}
	

	private IEnumerator ResizeHandsInCoroutine()
	{
		// 손도 살짝 총을 쏘는 동작 묘사
		
		float handScale = 1;
		while (true)
		{
			// At a 0.02 s step scale rises 0.03 per step to just past 1.075, then falls back and
			// is set to exactly one.
			handScale += Time.deltaTime * 1.5f;
			Tf_Hands.localScale = Vector3.one * handScale;
			if (handScale > 1.075f)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		while (true)
		{
			handScale -= Time.deltaTime * 1.5f;
			Tf_Hands.localScale = Vector3.one * handScale;
			if (handScale <= 1)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		Tf_Hands.localScale = Vector3.one;
	}
	
	private IEnumerator ReboundInCoroutine()
	{
		// 사격 후 총알이 윗쪽으로 튕겨나가는 연출
		InRebound = true;
		if(MyPlayer.weaponType == WeaponType.AssaultRifle || MyPlayer.weaponType == WeaponType.SniperGun)
		{
			bool UpRebound = true;
			float reboundSpeed = ReboundPower;
			float AccumulatedReboundPower = 0;
			float TargetAccumulatedReboundPower = ReboundPower * 0.01f;
			float AccumulatedTime = 0;
			while (true)
			{
				if (UpRebound)
				{
					if (AccumulatedReboundPower < TargetAccumulatedReboundPower)
					{
						// Subtracting from the x Euler angle tilts the view upward.
						MyPlayer.transform.eulerAngles -= Vector3.right * reboundSpeed * Time.deltaTime;
						AccumulatedReboundPower += reboundSpeed * Time.deltaTime;
						AccumulatedTime += Time.deltaTime;
					}
					else
					{
						float LastTime = AccumulatedTime * 40; // 튕겨나가는 시간의 총합 40배 만큼 제어됨
						reboundSpeed = AccumulatedReboundPower / LastTime; // 반발력 크기
						UpRebound = false;
					}
				}
				else
				{
					if (AccumulatedReboundPower > 0)
					{
						MyPlayer.transform.eulerAngles += Vector3.right * reboundSpeed * Time.deltaTime;
						AccumulatedReboundPower -= reboundSpeed * Time.deltaTime;
					}
					else
					{
						break;
					}
				}
				yield return new WaitForFixedUpdate();
			}
		}
		
		// 스나이퍼 총 전용 리로딩 애니메이션 (장전)
		if (MyPlayer.weaponType == WeaponType.SniperGun)
		{
			if((MyPlayer.NextReadyTime - Mng_Timer.PlayTime) > 0.3f)
			{
				StartCoroutine(MoveHandsInCoroutine(HandAnimationType.Reload));
			}
		}
		
		// InRebound stays true for a further 0.2 s of play time, which keeps aim toggling blocked.
		float finishTime = Mng_Timer.PlayTime + 0.2f;
		while (true)
		{
			if (Mng_Timer.PlayTime > finishTime)
			{
				break;
			}
			yield return new WaitForSeconds(0.01f);
		}
		InRebound = false;
	}
	
	// 수류탄 투척
	public void Btn_ThrowGrenade()
	{
		if(GameManager.gameState != GameState.Play || MyPlayer.IsBot)
		{
			return;
		}
		
		MyPlayer.ThrowGrenade();
		RenewBtnGrenade();
	}
	
	// 수류탄 버튼 최신화
	private void RenewBtnGrenade()
	{
		if(MyPlayer.CountGrenade > 0)
		{
			Btn_Grenade.gameObject.SetActive(true);
			Btn_Grenade.Text = Mng_Text.CombineString("x", MyPlayer.CountGrenade.ToString());
		}
		else
		{
			Btn_Grenade.gameObject.SetActive(false);
		}
	}
	
	// 부스터 시작
	public void Btn_StartBooster()
	{
		if(GameManager.gameState != GameState.Play || MyPlayer.IsBot)
		{
			return;
		}
		
		MyPlayer.StartBooster();
		
		PS_Booster.gameObject.SetActive(true);
		
		RenewBtnBooster();
		StartCoroutine(HideBoosterUIInCoroutine());
	}

	/// <summary>
	/// Polls the booster flag each fixed step and hides the full-screen booster sprite once the
	/// booster ends.
	/// </summary>
	IEnumerator HideBoosterUIInCoroutine()
	{
		while (true)
		{
			if (!MyPlayer.OnBooster)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		PS_Booster.gameObject.SetActive(false);
	}
	
	// 부스터 버튼 최신화
	private void RenewBtnBooster()
	{
		if(MyPlayer.CountBooster > 0)
		{
			Btn_Booster.gameObject.SetActive(true);
		}
		else
		{
			Btn_Booster.gameObject.SetActive(false);
		}
	}
	
	void Reset()
	{
		lastFingerId = -1;
	}
	
	/// <summary>
	/// Converts to centre-origin coordinates, e.g. (960,540) on a 1920x1080 screen becomes (0,0).
	/// Setting lastFingerPos here gives the showThumbFinger call that follows a zero delta.
	/// </summary>
	void showThumbArea(Vector2 centerPositionThumbArea)
	{
		centerPositionThumbArea.x -= Screen.width * 0.5f;
		centerPositionThumbArea.y -= Screen.height * 0.5f;
		Tf_ThumbArea.position = centerPositionThumbArea;
		Tf_ThumbFinger.position = centerPositionThumbArea;
		positionInitialThumbArea = centerPositionThumbArea;
		lastFingerPos = centerPositionThumbArea;
	}
	
	void showThumbFinger(Vector2 touchPositionFinger)
	{
		touchPositionFinger.x -= Screen.width * 0.5f;
		touchPositionFinger.y -= Screen.height * 0.5f;
		fingerDelta = touchPositionFinger - lastFingerPos;
		lastFingerPos = touchPositionFinger;
		
		// Deltas of 300 or more are dropped so a jump in input position does not swing the view.
		if(fingerDelta.magnitude < 300)
		{
			// 조작하는 속도에 비례하여 회전한다.
			float RotSpeed;
			// The slower aim speed also applies while a sniper reload keeps aim reserved during
			// rebound.
			if(OnAim || (MyPlayer.playerState == PlayerState.Reload && InRebound && IsReservedSniperMode))
			{
				RotSpeed = RotSpeedInSniperMode;	// 저격총 모드이면 채감 반감
			}
			else
			{
				RotSpeed = RotSpeedInNormalMode;
			}
			
			Vector3 LastAngle = MyPlayer.transform.eulerAngles;
			LastAngle.x = LastAngle.x - fingerDelta.y * RotSpeed * Time.deltaTime;
			LastAngle.y = LastAngle.y + fingerDelta.x * RotSpeed * Time.deltaTime;
			LastAngle.z = 0;
			// eulerAngles yaw lies in 0 to 360, so 75 to 180 clamps to 75 and 180 to 285 clamps to
			// 285 (-75), e.g. 80 becomes 75 and 200 becomes 285.
			if(LastAngle.y > 75 && LastAngle.y < 180)
			{
				LastAngle.y = 75;
			}
			else if(LastAngle.y < 285 && LastAngle.y > 180)
			{
				LastAngle.y = 285;
			}
			LastAngle.z = 0;
			
			MyPlayer.transform.eulerAngles = LastAngle;	
		}
	}
	
	void FixedUpdate ()
	{
		// In bot mode the bot fires when ready and past AINextFireTime, and the grenade and
		// booster buttons are refreshed every step.
		if (MyPlayer.IsBot)
		{
			// 컴퓨터가 직접 제어하는 경우
			if (MyPlayer.playerState == PlayerState.Ready)
			{
				if (Mng_Timer.PlayTime > MyPlayer.AINextFireTime)
				{
					Fire();
				}
			}
			RenewBtnBooster();
			RenewBtnGrenade();
			GO_AutoFireActive.transform.Rotate(Vector3.forward * Time.deltaTime * (-180f));
		} 
		else if (IsMobile)
		{
			if (isActive)
			{
				TouchControlForJoystick();
			}
			else if (!isResetPreviously)
			{
				Reset();
				isResetPreviously = true;
			}
		} 
		else if (isActive && Input.GetMouseButton(0))
		{
			isResetPreviously = false;
			hasTouchOnButton = false;
			touchPositionFinger = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			isHitOnRect = areaAvailable.Contains(touchPositionFinger);
			
			// The mouse path follows the touch path's rules with a fixed finger id of 0.
			if (isHitOnRect && lastFingerId == -1)
			{
				hasTouchOnButton = true;
				lastFingerId =  0;
				showThumbArea(touchPositionFinger);
				showThumbFinger(touchPositionFinger);
			}
			else if (isHitOnRect && lastFingerId ==  0)
			{
				hasTouchOnButton = true;
				showThumbFinger(touchPositionFinger);
			}
			else if (lastFingerId ==  0)
			{
				Reset();
				isResetPreviously = true;
			}
		}
		else if(!isResetPreviously)
		{
			Reset();
			isResetPreviously = true;
		}
		
		if(MyPlayer.playerState == PlayerState.Ready)
		{
			if(IsReservedSniperMode)	
			{
				// Puts back an aim reserved during a sniper reload, without the hand animation.
				StartAimMode(false);
			}
			
			// 재장전 게임이 다 되었을 시
			if(Prg_Reload.gameObject.activeInHierarchy)
			{
				// When the reload ends, the hands are sent back to Ready if a reload motion had
				// moved them.
				if(HandAnimState != HandAnimationType.Ready)
				{
					StartCoroutine(MoveHandsInCoroutine(HandAnimationType.Ready));
				}
				Prg_Reload.gameObject.SetActive(false);
			}
		}
		else if(MyPlayer.playerState == PlayerState.Reload)
		{
			// 스나이퍼 총 전용 장전 연출 (장전~)
			if(MyPlayer.weaponType == WeaponType.SniperGun)
			{
				// In the last 0.3 s of a sniper reload the hands return to Ready; before that an
				// active aim is reserved and dropped once the rebound ends.
				if((MyPlayer.NextReadyTime - Mng_Timer.PlayTime) < 0.3f)
				{
					if(HandAnimState == HandAnimationType.Reload)
					{
						StartCoroutine(MoveHandsInCoroutine(HandAnimationType.Ready));
					}
				}
				else
				{
					// 스나이퍼 모드 예약하기
					if(OnAim)
					{
						IsReservedSniperMode = true;
						if(!InRebound)
						{
							StopAimMode(false);
						}
					}
				}
			}
			
			
			RefreshPrgReload();
		}
	}
	
	private void TouchControlForJoystick()
	{
		int fingerCount = Input.touchCount;
		if (fingerCount > 0)
		{
			isResetPreviously = false;
			hasTouchOnButton = false;
			
			// Picks the leftmost touch (smallest x). If it is not the tracked finger,
			// hasTouchOnButton stays false and tracking resets, so that finger starts a new drag
			// on the next step.
			touch = Input.GetTouch(0);
			if (fingerCount > 1)
			{
				for (int i = 1; i < fingerCount; i++)
				{
					if (touch.position.x > Input.GetTouch(i).position.x)
					{
						touch = Input.GetTouch(i);
					}
				}
			}
			
			touchPositionFinger = touch.position;
			isHitOnRect = areaAvailable.Contains(touch.position);
			
			if (isHitOnRect && lastFingerId == -1)
			{
				hasTouchOnButton = true;
				lastFingerId = touch.fingerId;
				showThumbArea(touchPositionFinger);
				showThumbFinger(touchPositionFinger);
			}
			else if (isHitOnRect && lastFingerId == touch.fingerId)
			{
				hasTouchOnButton = true;
				showThumbFinger(touchPositionFinger);
			}
			else if (lastFingerId == touch.fingerId)
			{
				Reset();
				isResetPreviously = true;
			}
			
			if (!hasTouchOnButton)
			{
				Reset();
				isResetPreviously = true;
			}
		} 
		else if (!isResetPreviously)
		{
			Reset();
			isResetPreviously = true;
		}
	}
	
	private void RefreshPrgReload()
	{	
		// 장전 정도 프로그레스 바
		Prg_Reload.Value = 1 - (MyPlayer.NextReadyTime - Mng_Timer.PlayTime) / MyPlayer.AttackSpeed;
		Prg_Reload.Text = (MyPlayer.NextReadyTime - Mng_Timer.PlayTime).ToString("N1");
	}
	
	
	private void RefreshSDZoom()
	{
		
		// 줌 정도 프로그레스 바
		CurrentZoomValue = Mathf.Lerp (MinZoomValue, MaxZoomValue, SD_Zoom.Value);
		Camera.main.fieldOfView = CurrentZoomValue;
		CameraPlayUI.fieldOfView = CurrentZoomValue;
	}
	
	private void RefreshController()
	{
		// Weapon types other than these two keep their serialized zoom range, and ReboundPower
		// stays at its default.
		switch(MyPlayer.weaponType)
		{
			case WeaponType.AssaultRifle :
				
					// SD_Zoom.Value 바에 따라 Min, Max값 조정
					MaxZoomValue = 30;	// --> 눈으로 최대 당겨지는 정도
					MinZoomValue = 40;	// --> 조준토 했을 때 줌의 정도
					
					// 사격 시 반발력
					ReboundPower = 5;
				
					// 스나이퍼 총 모드일 때의 회전 채감
					RotSpeedInSniperMode = 4;
					GO_ScopeDot.SetActive(true);
					GO_ScopeDefault.SetActive(true);
				
				break;
			
			case WeaponType.SniperGun :
				
					// SD_Zoom.Value 바에 따라 Min, Max값 조정
					MaxZoomValue = 5;	// --> 눈으로 최대 당겨지는 정도
					MinZoomValue = 15;	// --> 조준토 했을 때 줌의 정도
				
					// 탄의 반발력
					ReboundPower = 150;
				
					// 스나이퍼 총 모드일 때의 회전 채감
					RotSpeedInSniperMode = 1;
				
					GO_ScopeDot.SetActive(false);
					GO_ScopeDefault.SetActive(true);
				
				break;
		}
		
		
		// 초기화
		SD_Zoom.Value = 0.5f;
		// Matches the slider midpoint set just above, without moving the cameras until aim starts.
		CurrentZoomValue = (MaxZoomValue + MinZoomValue) * 0.5f;
		
		// 터치 민감도 조절
		RotSpeedInSniperMode *= (0.5f + Setting.ControlSensitivity);
		
		// 부가 버튼 초기화
		RenewBtnGrenade();
		RenewBtnBooster();
	}
}
