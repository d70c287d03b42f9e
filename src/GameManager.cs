/*
 * Keeps one GameManager alive across scene loads and runs each level from start to finish. Awake
 * starts the analytics SDKs and loads saved data through Database. Start resets the run state,
 * builds the first level under lyrLevel and writes the data every 3 s. Play moves through
 * PlayGame, then Door calls NextStage at each passed door and GameOver on a miss. After a loss,
 * RestartGame or ContinueGame rebuilds the level. A finished level goes through LevelIntro, which
 * raises level and builds the next level while the old one still exists, then through
 * LevelComplete and StartNextLevel, which applies any pending nextReward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using com.adjust.sdk;
using Facebook.Unity;
using Unity.Notifications.iOS;

public class GameManager : MonoBehaviour
{
    public enum HapticType { Select = 1, Impact};

    public static GameManager instance;

    public Picker picker;
    public GameObject lyrLevel;
    public GameObject preBall;
    public GameObject preBonus;
    public GameObject preLevel;
    public MoPubAdaptor mopub;
    public UI ui;
    public AudioSource asBall;
    public RectTransform rtBannerLayer;
    public CanvasScaler csBanner;

    [HideInInspector]
    public int level;
    [HideInInspector]
    public int score;
    [HideInInspector]
    public int stage;
    [HideInInspector]
    public int goal;
    [HideInInspector]
    public bool haptic;
    [HideInInspector]
    public bool lowpoly;
    [HideInInspector]
    public bool[] skins;
    [HideInInspector]
    public int skin;
    [HideInInspector]
    public bool[] unlocked;
    [HideInInspector]
    private bool isHapticSupport;
    [HideInInspector]
    public float zPos;
    [HideInInspector]
    public Level currentLevel;
    [HideInInspector]
    public int unlockedPointer;
    [HideInInspector]
    public int nextReward;
    [HideInInspector]
    public int gameOverInterstital;

    private Level oldLevel;
    private bool isPlaying;
    private bool isPlayable;
    private Database db;

    Resolution res;

    void Awake()
    {
        // GameManager'ın tek ve daime olduğundan emin olmak lazım.
        // Garantici olmak için burada kontrol sağlıyoruz.
        if (GameManager.instance == null)
            GameManager.instance = this;
        else if (GameManager.instance != this)
            Destroy(gameObject);

        GameAnalytics.Initialize();
        string appToken = "YOUR_ADJUST_APP_TOKEN";
        AdjustEnvironment environment = AdjustEnvironment.Production;

        AdjustConfig adjustConfig = new AdjustConfig(appToken, environment, true);
        adjustConfig.setLogLevel(AdjustLogLevel.Error);
        Adjust.start(adjustConfig);

        FB.Init();

        this.isHapticSupport = false;

        // Both loads fill this object's public fields such as level, haptic and unlocked, so they
        // must finish before Start reads level.
        this.db = new Database(this);
        this.db.LoadPrefs();
        this.db.Load();

        // Reset and SkipLevel destroy this object before reloading Main; Unity treats a destroyed
        // object as equal to null, so the new scene's GameManager passes the check above and
        // becomes instance.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        this.currentLevel = null;
        this.oldLevel = null;
        this.isPlaying = false;
        this.isPlayable = true;
        this.zPos = 0;
        this.unlockedPointer = 0;
        this.nextReward = 0;
        this.gameOverInterstital = 0;

        Application.targetFrameRate = 60;

        this.picker.transform.position = Global.pickerPos;
        Camera.main.transform.position = Global.pickerPos + Global.cameraDist;
        // Door and Drone derive goals and ball counts from stage, which runs from 1 to 3 within a
        // level.
        this.stage = 1;

        this.RemoveAllLevels();
        this.AddLevel();
        this.ui.ShowHome();

        this.InvokeRepeating("SaveDB", 0, 3);
        // Players past level 2 are asked on every launch; LevelComplete also asks once on the
        // level where level - 1 is 2.
        if (level > 2) StartCoroutine("NotificationAutRequest");

        // UI
        this.SetBannerLayer();
    }

    public void PlayGame()
    {
        this.isPlaying = true;
        this.ui.ShowGame();
        try
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level " + level);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Source);
        }
    }

    public void GameOver()
    {
        this.isPlaying = false;
        this.ui.ShowGamOver();
        try
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level " + level);
            FB.LogAppEvent("GameOver", null, new Dictionary<string, object>
            {
                { "fb_level", level }
            });
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Source);
        }
    }

    public void RestartGame()
    {
        this.isPlaying = false;
        this.stage = 1;

        this.picker.transform.position = Global.pickerPos;
        Camera.main.transform.position = Global.pickerPos + Global.cameraDist;
        this.RemoveAllLevels();
        this.AddLevel();
        this.ui.ShowStart();
    }

    public void ContinueGame()
    {
        this.isPlaying = false;
        // Stage is capped at 3: from stage 1 the picker restarts at stage 2 beyond trnDoors[0],
        // and from stage 3 it stays at 3 beyond trnDoors[1].
        this.stage++;
        if (this.stage > 3) this.stage = 3;
        this.RemoveAllLevels();
        // The level is built fresh, so its earlier doors are untouched and must be posed as passed
        // by Close.
        this.AddLevel();
        Transform door = this.currentLevel.trnDoors[this.stage - 2];
        // Three units past the cleared door on z, keeping the picker's current height.
        this.picker.transform.position = new Vector3(0, this.picker.transform.position.y, door.position.z + 3);
        Camera.main.transform.position = this.picker.transform.position + Global.cameraDist;
        door.GetComponent<Door>().Close();
        this.ui.ShowStart();
    }

    public void LevelIntro()
    {
        this.isPlaying = false;
        // Play stays blocked until SetPlayable(true) is called.
        this.isPlayable = false;
        this.ui.HideAll();
        this.stage = 1;

        try
        {
            switch (this.level)
            {
                case 1: Adjust.trackEvent(new AdjustEvent(Global.adjustToken[12])); break;
                case 4: Adjust.trackEvent(new AdjustEvent(Global.adjustToken[5])); break;
                case 14: Adjust.trackEvent(new AdjustEvent(Global.adjustToken[1])); break;
                case 24: Adjust.trackEvent(new AdjustEvent(Global.adjustToken[2])); break;
                case 34: Adjust.trackEvent(new AdjustEvent(Global.adjustToken[3])); break;
                case 44: Adjust.trackEvent(new AdjustEvent(Global.adjustToken[4])); break;
            }

            FB.LogAppEvent("fb_mobile_level_achieved", null, new Dictionary<string, object>
            {
                { "fb_level", this.level }
            });

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level " + level, score);
        }
        catch (System.Exception err)
        {
            Debug.LogError(err);
        }

        // AddLevel moves the finished level into oldLevel, so the confetti below belongs to the
        // level just completed and is removed after 1 s.
        this.level++;
        this.AddLevel();

        Destroy(this.oldLevel.goConfetti, 1);
    }

    public void LevelComplete()
    {
        this.isPlaying = false;

        // On levels 1, 1 + unlockLevel, 1 + 2 × unlockLevel and so on below 50, the unlock screen
        // replaces the completion screen if any skin is still locked, and the return skips the
        // notification request below.
        if (((level - 1) % Global.unlockLevel) == 0 && this.level < 50)
        {
            for (int i = 0; i < this.unlocked.Length; i++)
            {
                if (!this.unlocked[i])
                {
                    this.ui.ShowUnlock();
                    return;
                }
            }
        }

        if (this.level-1 == 2)
        {
            StartCoroutine("NotificationAutRequest");
        }
        this.ui.ShowLevelComplete();
    }

    public void StartNextLevel()
    {
        this.isPlaying = false;
        this.ui.ShowStart();

        // The same test in AddLevel chose the bonus prefab, so the bonus screen appears only on
        // bonus levels.
        if (this.level % Global.bonusLevel == 0) this.ui.ShowBonus();

        // Codes 2, 3, 5 and 7 grant a picker power-up and remove the level's own pickup, 4 turns
        // the level into an emoji stage, and any other value does nothing; resetting to 0 makes
        // the reward apply once.
        switch (this.nextReward)
        {
            case 2:
                this.picker.SetPowerUp(PowerUp.Type.Blade);
                this.currentLevel.RemovePowerUp();
                break;

            case 3:
                this.picker.SetPowerUp(PowerUp.Type.Magnet);
                this.currentLevel.RemovePowerUp();
                break;

            case 4:
                this.currentLevel.SetEmojiStage();
                break;

            case 5:
                this.picker.SetPowerUp(PowerUp.Type.Arm);
                this.currentLevel.RemovePowerUp();
                break;

            case 7:
                this.picker.SetPowerUp(PowerUp.Type.Scale2x);
                this.currentLevel.RemovePowerUp();
                break;
        }
        this.nextReward = 0;
    }

    public void NextStage()
    {
        // Balls of the finished stage are removed before stage moves on; the picker is rescaled
        // only when entering stages 2 and 3.
        this.currentLevel.RemoveBalls(stage);
        this.stage++;
        if (this.stage < 4) this.picker.SetScale();
        this.picker.Play();
    }

    public bool IsPlaying()
    {
        return this.isPlaying;
    }

    public bool IsPlayable()
    {
        return this.isPlayable;
    }

    // PRIVATE

    private void AddLevel()
    {
        // level / 10 is already integer division: with level 23 the goal is startGoal + 2 ×
        // goalIncrease, capped at maxGoal.
        this.goal = Global.startGoal + Mathf.FloorToInt(this.level / 10) * Global.goalIncrease;
        if (this.goal > Global.maxGoal) this.goal = Global.maxGoal;

        if (this.currentLevel != null) this.oldLevel = this.currentLevel;

        // This local shadows the level field, which is why the field is read as this.level here.
        GameObject level;
        // Every bonusLevel-th level is built as a bonus level, the same levels that get the bonus
        // screen.
        if (this.level % Global.bonusLevel == 0)
        {
            // Each level is placed at zPos under lyrLevel, so RemoveAllLevels can clear them all
            // at once.
            level = Instantiate(this.preBonus, new Vector3(0, 0, this.zPos), Quaternion.identity, this.lyrLevel.transform);
        }
        else
        {
            level = Instantiate(this.preLevel,  new Vector3(0, 0, this.zPos), Quaternion.identity, this.lyrLevel.transform);
        }

        this.currentLevel = level.GetComponent<Level>();
        this.currentLevel.Build(this);
    }

    public void RemoveOldLevel()
    {
        if (this.oldLevel != null) Destroy(this.oldLevel.gameObject);
    }

    public void RemoveAllLevels()
    {
        // Destroy takes effect at the end of the frame; zPos goes back to 0 so the next level
        // starts at the origin.
        foreach (Transform level in this.lyrLevel.transform) Destroy(level.gameObject);
        this.zPos = 0;
    }

    // MOPUB

    public void ShowBanner()
    {
        // Banners are never shown on level 1.
        if (this.mopub.isBannerLoaded && this.level > 1)
        {
            this.mopub.ShowBanner();
            this.rtBannerLayer.parent.gameObject.SetActive(true);
        }
    }

    public void HideBanner()
    {
        this.mopub.HideBanner();
        this.rtBannerLayer.parent.gameObject.SetActive(false);
    }

    public void ShowRewarded(int eventId, Object obj , string callback)
    {
        // In the editor nothing is shown and the callback is never invoked.
        if (!Application.isEditor)
        {
            if (this.mopub.isRewardedLoaded)
            {
                // An eventId of -1 or one outside the token table shows the ad without tracking an
                // event.
                if (eventId > -1 && eventId < Global.adjustToken.Length) Adjust.trackEvent(new AdjustEvent(Global.adjustToken[eventId]));
                this.mopub.ShowRewarded(obj,callback);
            }
            else
            {
                Adjust.trackEvent(new AdjustEvent(Global.adjustToken[6]));
                this.ui.ShowAd().GetComponent<UIAd>().SetError();
            }
        }
    }

    public void ShowIntertitial()
    {
        if (!Application.isEditor && this.mopub.isInterstitialLoaded)
        {
            Adjust.trackEvent(new AdjustEvent(Global.adjustToken[0]));
            this.mopub.ShowInterstitial();
        }
    }

    private void SetBannerLayer()
    {
        int screenWidth = Display.main.systemWidth;

        // Widths not listed keep the scale factor set in the inspector.
        switch (screenWidth)
        {
            case 1024: this.csBanner.scaleFactor = 1; break;
            case 640:
            case 750:
            case 2048:
            case 2736:
                this.csBanner.scaleFactor = 2;
                break;
            case 828:
            case 1125:
            case 1242:
                this.csBanner.scaleFactor = 3;
                break;
        }

        // At scale 3 the layer is 85 high except on a 2208-pixel-high display; each case sets the
        // y position to half the height.
        if (Mathf.RoundToInt(this.csBanner.scaleFactor) == 3 && Display.main.systemHeight != 2208)
        {
            this.rtBannerLayer.sizeDelta = new Vector2(this.rtBannerLayer.sizeDelta.x, 85);
            this.rtBannerLayer.position = new Vector2(this.rtBannerLayer.position.x, 42.5f);
        }
        else
        {
            this.rtBannerLayer.sizeDelta = new Vector2(this.rtBannerLayer.sizeDelta.x, 50);
            this.rtBannerLayer.position = new Vector2(this.rtBannerLayer.position.x, 25);
        }

        // The banner layer stays hidden until ShowBanner succeeds.
        this.rtBannerLayer.parent.gameObject.SetActive(false);
    }

    public bool Haptic()
    {
        return this.haptic;
    }

    public void Haptic(bool val)
    {
        // These two settings are saved at once; other state waits for the 3 s SaveDB cycle.
        this.haptic = val;
        this.db.SavePrefs();
    }

    public bool Lowpoly()
    {
        return this.lowpoly;
    }

    public void Lowpoly(bool val)
    {
        this.lowpoly = val;
        this.db.SavePrefs();
    }

    void SaveDB()
    {
        this.db.Save();
    }

    public void SetPlayable(bool val)
    {
        this.isPlayable = val;
    }

    public void SetScore(int val)
    {
        this.score += val;
    }

    public void Reset()
    {
        // Saved data is recreated before the reload so the new GameManager loads the fresh data in
        // Awake.
        this.db.Create();

        Destroy(this.gameObject);
        SceneManager.LoadScene("Main", LoadSceneMode.Single);
    }

    public void SkipLevel(bool next)
    {
        if (next)
        {
            this.level++;
        }
        else
        {
            this.level--;
        }

        // Saving before the reload lets the new GameManager load the changed level.
        this.db.Save();

        Destroy(this.gameObject);
        SceneManager.LoadScene("Main", LoadSceneMode.Single);

    }

    public void PlayBallSound(GameManager.HapticType type = GameManager.HapticType.Select)
    {
        // The sound is tied to the haptic setting too, and a call made while the clip is still
        // playing is dropped along with its vibration.
        if (!this.asBall.isPlaying && this.haptic)
        {
            this.asBall.Play();
            this.PlayHaptic(type);
        }
    }

    public void PlayHaptic(GameManager.HapticType type = GameManager.HapticType.Select)
    {
        // The type argument is not used; every call gives the same vibration.
        if (this.haptic) Handheld.Vibrate();
    }

    // NOTIFICATION

    /// <summary>
    /// Asks leave to notify, keeps the answer in prefs and, when allowed, replaces any pending
    /// reminder with one due notificationTime days later.
    /// </summary>
    IEnumerator NotificationAutRequest()
    {
        AuthorizationRequest req = new AuthorizationRequest(AuthorizationOption.Alert | AuthorizationOption.Badge | AuthorizationOption.Sound, false);
        while (!req.IsFinished)
        {
            // The request is polled once per frame until it finishes.
            yield return null;
        }

        PlayerPrefs.SetInt(Global.PREF_NOTIFICATION, req.Granted ? 1 : 0);
        PlayerPrefs.Save();

        if (req.Granted)
        {
            iOSNotificationCenter.RemoveAllScheduledNotifications();
            iOSNotificationCenter.ScheduleNotification(new iOSNotification()
            {
                Body = Global.notificationMsg[Random.Range(0, Global.notificationMsg.Length)],
                Trigger = new iOSNotificationTimeIntervalTrigger()
                {
                    TimeInterval = new System.TimeSpan(Global.notificationTime, 0, 0, 0)
                }
            });
        }
    }
}
