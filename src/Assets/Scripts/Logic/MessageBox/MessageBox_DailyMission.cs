using UnityEngine;
using System.Collections;

public class MessageBox_DailyMission : MonoBehaviour
{
    private const int SAMPLECOUNT = 16;

    // dB 계산에 사용하는 기준 RMS 값.
    private const float REFVALUE = 0.1f;

    // 입력받을 값이 튀는 현상을 방지하기 위한 상수.
    private const float ALPHA = 0.05f;

    public GameObject GO_Block;

    public DailyMissionUI[] missionUI;

    // 일정 주기마다 전와와 현재 기기의 방향을 측정하기 위해 체크한다.
    private float accelerometerUpdateInterval = 1.0f / 60.0f;

    // 역치 값
    private float shakeDetectionThreshold = 2.0f;

    // 아래 2개는 보정을 위한 값이다.
    // 해당 값을 통해 처리한 값이 실제 가속도 벡터가 된다.
    private Vector3 lowPassValue = Vector3.zero;
    private float lowPassKernelWidthInSeconds = 1.0f;
    private float lowPassFilterFactor;

    private Vector3 acceleration;    // 현재 사용자의 가속도 값
    private Vector3 deltaAcceleration;  // 가속도의 차이 값(lowPassValue와 연산해야 실제 값이 나온다)
    public float LastShakingTime; // 마지막 감지 시점

    private bool OnWaiting = false;
    private float waitingTime = 0.0f;

    private bool OnShake = false;
    private bool OnMic = false;

    private string deviceName = "Built-in Microphone";

    private bool Inited = false;


    [HideInInspector]
    public bool isBlowing = false;

    // 입력받는 최소 dB. 본인의 마이크 시스템에 맞춰 증감
    // 높을수록 숨을 세게 불어야한다.
    public float Sensitivity;

    // 구한 RMS 값
    private float rmsValue;

    // 구한 dB 값
    private float dbValue;

    // 얼마나 숨을 불었는지 측정
    private int blowingTime = 0;

    // 음성 데이터를 받을 배열
    private float[] samples;

    public int recordedLength = 50;

    // 숨이 얼마나 길게 관측되어야 숨을 불었다고 인정할 것인지 체크
    // 길수록 오래 불어야한다.
    public int requiedBlowTime = 1;

    // dB 값의 최저치(음수로 적용).
    // 이 값 아래로 내려가지 않도록 설정해준다.
    public int clamp = 160;

    private float blowingSeconds = 0.0f;

    // 미션 보상 완료 관련 부분
    public GameObject GO_CommanderUI;
    public Transform Tf_CenterPos;
    public GameObject GO_Bow;
    private bool BowState = false; // 진행 상황 체크. true: 재생 거부, false: 진행

    public PackedSprite PS_CommanderImage;
    public SpriteText Lbl_CommanderName;

    public GameObject Btn_LadyCash;

    void Start()
    {
        bool allRewarded = true;
        for (int i = 0; i < GameData.dailyMissions.Length; i++)
        {
            if (GameData.dailyMissions[i].Mission_Value >= 0)
            {
                allRewarded = false;
                break;
            }
        }

        if (allRewarded == false)
        {
            FrequentFunction.PlayOneShotAudio("Audio/Voice/DailyMission/0");
        }

        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOn");

        GameData.SaveGameData();
        for (int i = 0; i < missionUI.Length; i++)
        {
            RenewUI(i);

#if !UNITY_WEBPLAYER
            // 미션 체크
            // 흔들어라!
            if (GameData.dailyMissions[i].Mission_Type == 11 &&
                GameData.dailyMissions[i].Mission_Value >= 0)
            {
                OnShake = true;
            }

            // 숨을 불어라!
            if (GameData.dailyMissions[i].Mission_Type == 12 &&
                GameData.dailyMissions[i].Mission_Value >= 0)
            {
                if (Microphone.devices.Length > 0)
                {
                    deviceName = Microphone.devices[0];
                    audio.clip = Microphone.Start(deviceName, true, 1, 44100);

                    audio.loop = true;
                    Inited = true;
                }
                else
                {
                    Inited = false;
                }

                samples = new float[SAMPLECOUNT];

                for (int j = 0; j < samples.Length; j++)
                {
                    samples[j] = 0.0f;
                }

                StartMicListener();
            }

            // 기다려라!
            if (GameData.dailyMissions[i].Mission_Type == 13 &&
                GameData.dailyMissions[i].Mission_Value >= 0)
            {
                OnWaiting = true;
            }
#endif
        }

        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = Input.acceleration;

        // 레이디 캐시 보상
        Btn_LadyCash.SetActive(false);
        if (Manager_Facebook.instance.IsLogIn() == true &&
            Manager_Facebook.instance.Gender == 2 &&
            GameData.eventData.LadyCash.get() == 0)
        {
            Btn_LadyCash.SetActive(true);
        }

        GO_CommanderUI.SetActive(false);
    }

    void RenewUI(int uiIndex)
    {
        if (missionUI[uiIndex] == null)
        {
            return;
        }

        int missionType = GameData.dailyMissions[uiIndex].Mission_Type;
        int missionValue = GameData.dailyMissions[uiIndex].Mission_Value;
        int TargetValue = Mng_DailyMission.instance.GetMaxValue(missionType);

        int shownValue = missionValue;

        // 음수값이지만 완료 보상이 안받아지는 경우라면 negative check 후 표시.
        if (shownValue > TargetValue || shownValue < 0)
        {
            shownValue = TargetValue;
        }

        missionUI[uiIndex].Lbl_Title.Text = Localization.instance.Get(Mng_Text.CombineString("DailyMissionTitle", missionType.ToString()));
        missionUI[uiIndex].Lbl_Contents.Text = string.Format(Localization.instance.Get(Mng_Text.CombineString("DailyMission", missionType.ToString())), TargetValue.ToString("N0"));

        missionUI[uiIndex].Prg_Value.Value = (shownValue * 1.0f) / TargetValue;
        missionUI[uiIndex].Prg_Value.Text = Mng_Text.CombineString(Mng_Text.CombineString(shownValue.ToString("N0"), "/"), TargetValue.ToString("N0"));

        // 음수값이 아니면 완료 보상 안받은것.
        if (missionValue >= 0)
        {
            missionUI[uiIndex].Lbl_Complete.Hide(true);

            missionUI[uiIndex].Btn_State.Hide(false);
            if (missionValue < TargetValue)
            {
                missionUI[uiIndex].Btn_State.Text = Localization.instance.Get("MissionNotComplete");
                missionUI[uiIndex].Btn_State.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
            else
            {
                missionUI[uiIndex].Btn_State.Text = Localization.instance.Get("MissionComplete");
                missionUI[uiIndex].Btn_State.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
        }
        // 음수값이면 보상 받아서 끝난것.
        else
        {
            missionUI[uiIndex].Lbl_Complete.Hide(false);
            missionUI[uiIndex].Btn_State.Hide(true);
        }
    }

    void GetReward0()
    {
        GetReward(0);
    }

    void GetReward1()
    {
        GetReward(1);
    }

    void GetReward2()
    {
        GetReward(2);
    }

    void GetReward(int slotIndex)
    {
        int missionValue = GameData.dailyMissions[slotIndex].Mission_Value;
        int TargetValue = Mng_DailyMission.instance.GetMaxValue(GameData.dailyMissions[slotIndex].Mission_Type);

        if (missionValue < 0 && missionValue < TargetValue)
        {
            return;
        }

        // Flurry
        {
            System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
            parameters.Add("Type", slotIndex.ToString());
            Manager_Flurry.Instance.LogEvent("Func_DailyMission", parameters);
        }

        FrequentFunction.PlayOneShotAudio(Mng_Text.CombineString("Audio/Voice/Wonder/", FrequentFunction.GetRandomValue(0, 3).ToString()));
        FrequentFunction.PlayOneShotAudio("Audio/Etc/Gold");

        GameData.dailyMissions[slotIndex].Mission_Value = -1;

        int gold = 4000;
        string sender = Localization.instance.Get("Mailbox_Sender_Father");
        string message = string.Format(Localization.instance.Get("Mailbox_Message_DailyMissionGold"), gold.ToString());
        GameData.AddGift((int)GiftType.Gold, gold, sender, message, 90, string.Empty, string.Empty);

        if (Mng_MessageBox.instance != null)
        {
            Mng_MessageBox.instance.CreateMessageBox_GoToMailbox((int)GiftType.Gold, gold, Localization.instance.Get("GetRewardDailyMissionGold"), gameObject, "CheckAllComplete");
        }

        RenewUI(slotIndex);
    }

    void CheckAllComplete()
    {
        // 오늘 미션이 모두 완료된게 있는지 체크.
        bool allRewarded = true;
        for (int i = 0; i < GameData.dailyMissions.Length; i++)
        {
            if (GameData.dailyMissions[i].Mission_Value >= 0)
            {
                allRewarded = false;
                break;
            }
        }

        // 오늘 미션이 모두 완료된 경우
        if (allRewarded == true)
        {
            int cash = 1;
            string sender = Localization.instance.Get("Mailbox_Sender_Father");
            string message = string.Format(Localization.instance.Get("Mailbox_Message_DailyMissionCash"), cash.ToString());
            GameData.AddGift((int)GiftType.Cash, cash, sender, message, 90, string.Empty, Localization.instance.Get("GetRewardDailyMissionCash"));

            FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");

            Manager_Flurry.Instance.LogEvent("Func_DailyMission_All");

            for (int i = 0; i < missionUI.Length; i++)
            {
                RenewUI(i);
            }
        }
    }

    void Click_BtnLadyLadyCash()
    {
        if (Manager_Facebook.instance.IsLogIn() == true &&
            Manager_Facebook.instance.Gender == 2 &&
            GameData.eventData.LadyCash.get() == 0)
        {
            int cash = 1;
            string sender = Localization.instance.Get("Mailbox_Sender_LadyCash");
            string message = string.Format(Localization.instance.Get("Mailbox_Message_LadyCash"), cash.ToString());
            GameData.AddGift((int)GiftType.Cash, cash, sender, message, 90, string.Empty, Localization.instance.Get("GetRadyCash"));

            GameData.eventData.LadyCash.Add(1);
            GameData.SaveGameData();

            Btn_LadyCash.SetActive(false);

            Manager_Flurry.Instance.LogEvent("Func_PinkMoney");
        }
    }

    void Btn_Close()
    {
        if (OnMic == true)
        {
            StopMicListener();
        }

        FrequentFunction.PlayOneShotAudio("Audio/Etc/ClickOff");

        GameData.SaveGameData();

        Destroy(gameObject);
    }

    void Update()
    {
        // 흔들어라를 제외하고 체크해야할 요소
        if (OnWaiting == true)
        {
            waitingTime += Time.deltaTime;

            // 1초에 1번씩 체크
            if (waitingTime > 1.0f)
            {
                Mng_DailyMission.instance.CountDailyMission(13);

                GameData.SaveGameData();
                for (int i = 0; i < GameData.dailyMissions.Length; i++)
                {
                    if (GameData.dailyMissions[i].Mission_Type == 13)
                    {
                        RenewUI(i);

                        break;
                    }
                }

                waitingTime = 0.0f;
            }
        }

        // 흔들기 감지
        if (OnShake == true)
        {
            // 가속도를 가져온다.
            acceleration = Input.acceleration;

            // 저속 필터 보정을 위해 보간치를 입력한다
            lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

            // 가속도의 차이 값을 구한다.
            deltaAcceleration = acceleration - lowPassValue;

            // 가속도의 차이 값이 역치 값 이상인지 체크한다.
            if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
            {
                // 계속 탐색하는 것을 방지하기 위해 딜레이 시간을 넣는다.
                if (Time.time > LastShakingTime + 0.2f)
                {
                    LastShakingTime = Time.time;

                    // 해당 동작을 하면 호출되는 함수
                    Mng_DailyMission.instance.CountDailyMission(11);

                    GameData.SaveGameData();
                    for (int i = 0; i < GameData.dailyMissions.Length; i++)
                    {
                        if (GameData.dailyMissions[i].Mission_Type == 11)
                        {
                            RenewUI(i);

                            break;
                        }
                    }
                }
            }
        }

        // 소리 감지, 숨 불기 체크
        if (OnMic == true && samples != null && Inited == true)
        {
            AnalyzeSound();
            DeriveBlow();

            if (isBlowing)
            {
                blowingSeconds += Time.deltaTime;
                if (blowingSeconds > 1.0f)
                {
                    Mng_DailyMission.instance.CountDailyMission(12);

                    GameData.SaveGameData();
                    for (int i = 0; i < GameData.dailyMissions.Length; i++)
                    {
                        if (GameData.dailyMissions[i].Mission_Type == 12)
                        {
                            RenewUI(i);

                            break;
                        }
                    }

                    blowingSeconds = 0.0f;
                }
            }
        }
    }

    // 관찰 함수
    public void StartMicListener()
    {
        dbValue = 0;
        blowingTime = 0;
        isBlowing = false;

        OnMic = true;
    }

    // 관찰 함수 취소
    public void StopMicListener()
    {
        dbValue = 0;
        blowingTime = 0;
        isBlowing = false;

        OnMic = false;
    }

    // 음성 데이터에서 RAW 데이터 배열을 가져옴
    private void AnalyzeSound()
    {
        if (Microphone.GetPosition(deviceName) > SAMPLECOUNT)
        {
            audio.clip.GetData(samples, Microphone.GetPosition(deviceName) - SAMPLECOUNT);
        }
        else
        {
            return;
        }

        // RMS 알고리즘
        float sum = 0.0f;
        for (int i = 0; i < SAMPLECOUNT; i++)
        {
            sum += Mathf.Pow(samples[i], 2);
        }
        rmsValue = Mathf.Sqrt(sum / SAMPLECOUNT);
        dbValue = 20 * Mathf.Log10(rmsValue / REFVALUE);

        // 음수가 너무 심하면 정리해줌
        if (dbValue < -clamp)
        {
            dbValue = -clamp;
        }
    }

    // 숨소리 체크 함수
    void DeriveBlow()
    {
        // dB 수치가 원하는 경계선을 넘어서면 숨 관찰 시간(blowingTime)을 1 증가시킨다.
        // 그게 아니라면 숨을 멈춘 것이므로 0으로 초기화한다.
        if (dbValue > Sensitivity)
        {
            blowingTime++;
        }
        else
        {
            blowingTime = 0;
        }

        // 숨을 적정 시간만큼 불었다면.. 신나게 불어줍니다~
        if (blowingTime > requiedBlowTime)
        {
            isBlowing = true;
        }
        else
        {
            isBlowing = false;
        }
    }

    void OnDestroy()
    {
        if (audio.clip != null)
            Microphone.End(deviceName);
    }

    void LoadCommander()
    {
    }

    IEnumerator GetTargetUserNameInCoroutine(string fbID, SpriteText Lbl_Name)
    {
        WWW www = null;
        string url = string.Format("https://graph.facebook.com/{0}?fields=id,name", fbID);
        int trycount = 0;

        string error = string.Empty;

        do
        {
            error = string.Empty;
            try
            {
                www = new WWW(url);
            }
            catch (System.Exception e)
            {
                error = "[ConnectError] " + e.Message;
            }

            if (error == string.Empty)
            {
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    error = "[FBImageLoader] " + www.error;
                }
                if (error == string.Empty)
                {
                    System.Object decoded = Procurios.Public.JSON.JsonDecode(www.text);
                    System.Collections.Hashtable user = decoded as System.Collections.Hashtable;

                    Lbl_Name.Text = user["name"].ToString();
                }

                www.Dispose();
            }

            if (error != string.Empty)
            {
                yield return new WaitForEndOfFrame();
                ++trycount;
            }

        } while (error != string.Empty && trycount < 5);
    }

    IEnumerator GetTargetUserPictureInCoroutine(string fbID, PackedSprite PS_Image)
    {
        Texture2D image = null;

        WWW www = null;
        string url = string.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}", fbID, 128, 128);
        int trycount = 0;

        string error = string.Empty;

        do
        {
            error = string.Empty;
            try
            {
                www = new WWW(url);
            }
            catch (System.Exception e)
            {
                error = "[FBImageLoader] " + e.Message;
            }
            if (error == string.Empty)
            {
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                  error = "[FBImageLoader] " + www.error;
                }

                if (error == string.Empty)
                {
                    try
                    {
                        image = www.texture;
                    }
                    catch (System.Exception e)
                    {
                        error = "[FBImageLoader] " + e.Message;
                    }
                }

                www.Dispose();
            }

            if (error != string.Empty)
            {
                yield return new WaitForEndOfFrame();
                ++trycount;
            }

        } while (error != string.Empty && trycount < 5);

        if (error == string.Empty)
        {
            if (image != null)
            {
                PS_Image.Hide(false);
                try
                {
                    image.EncodeToPNG();
                }
                catch { }
                PS_Image.SetUVs(new Rect(0, 0, 1, 1));
                PS_Image.SetTexture(image);
            }
            else
            {
                // 실패 이미지 출력
                PS_Image.Hide(true);
            }
        }
    }

    void Click_BtnBow()
    {
        if (BowState == false)
        {
            Mng_MessageBox.instance.CreateMessageBox_OKCancel(Localization.instance.Get("QCommanderBow"), gameObject, "Bow");
        }
        else
        {
            GO_Bow.SetActive(false);
            BowState = false;
        }
    }

    void Bow()
    {
        StartCoroutine(BowInCoroutine());
    }

    IEnumerator BowInCoroutine()
    {
        GO_Bow.SetActive(false);
        BowState = true;

        GO_Bow.SetActive(false);

        GO_Block.transform.position = Tf_CenterPos.position;
        GO_CommanderUI.transform.position = Tf_CenterPos.position + new Vector3(0.0f, 0.0f, -1.0f);

        Mng_BGM.instance.SetAudioVolume(0.1f);

        yield return new WaitForSeconds(1.0f);
        FrequentFunction.PlayOneShotAudio("Audio/Etc/UpWeapon", 0.5f);

        yield return new WaitForSeconds(2.75f);
        GO_Bow.SetActive(true);

        while (true)
        {
            if (BowState == false)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        FrequentFunction.PlayOneShotAudio("Audio/Etc/Bow", 0.5f);
        yield return new WaitForSeconds(1.25f);
        FrequentFunction.PlayOneShotAudio("Audio/Etc/Bow1");
        yield return new WaitForSeconds(2.5f);

        Mng_BGM.instance.SetAudioVolume(0.25f);
        GameData.PurchaseCash(1);
        GameData.eventData.CommanderBow.Add(1);
        GameData.SaveGameData();
        Mng_MessageBox.instance.CreateMessageBox_OK(Localization.instance.Get("RewardBowCommander"));
        FrequentFunction.PlayOneShotAudio("Audio/Etc/Cash");

        Mng_MainUI.instance.Renew_Wallet(false);

        Destroy(gameObject);
    }
}

[System.Serializable]
public class DailyMissionUI
{
    public SpriteText Lbl_Title;
    public SpriteText Lbl_Contents;

    public UIProgressBar Prg_Value;

    public UIButton Btn_State;
    public SpriteText Lbl_Complete;
}
