/*
 * Persistent singleton for settings and player progress. Values live in static fields behind
 * static properties so any script can read them. Awake loads them from PlayerPrefs, and
 * SavePlayerProgress and SaveGameData write them back. Properties that touch instance fields or
 * events need the singleton to exist, while the setters of highestLevel and endlessScore only ever
 * raise their value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameData : MonoBehaviour
{
    public static bool isPause
    {
        get { return instance._isPause; }
        set
        {
            // Listeners run before the field changes, so reading isPause inside them still gives
            // the old value.
            instance.gamePause_Event.Invoke(value);
            instance._isPause = value;
        }
    }
    public static bool isVRMode
    {
        get { return _isVRMode.ToBool(); }
        // Kept in memory only; nothing here writes it to PlayerPrefs.
        set { _isVRMode = value.ToInt(); }
    }
    public static int music
    {
        get { return _music; }
        set
        {
            _music = value;
            // Saved at once, unlike coins and noAds, which wait for a save call.
            PlayerPrefs.SetInt("music", _music);
        }
    }
    public static bool noAds
    {
        get { return _noAds.ToBool(); }
        set { _noAds = value.ToInt(); }
    }
    public static int highestLevel
    {
        get { return _highestLevel; }
        // Never lowers: with 5 stored, assigning 3 leaves 5.
        set { _highestLevel = value > _highestLevel ? value : _highestLevel; }
    }
    public static int coins
    {
        get { return _coins; }
        set
        {
            _coins = value;
            instance.update_coins_Event.Invoke();
        }
    }
    public static int selectedLevel
    {
        get { return instance._selectedLevel; }
        set { instance._selectedLevel = value; }
    }
    public static int totalStars
    {
        get
        {
            // Sum of stars over all levels; needs LoadPlayerProgress to have created levelStars.
            int starCount = 0;
            for (int i = 0; i < levelStars.Length; i++)
            {
                starCount += levelStars[i];
            }
            return starCount;
        }
    }
    public static int endlessScore
    {
        get { return _endlessScore; }
        set
        {
            if (_endlessScore < value)
            {
                _endlessScore = value;
            }
        }
    }

    public const int levelCount = 12;

    public BoolEvent gamePause_Event = new BoolEvent();
    public UnityEvent update_coins_Event = new UnityEvent();

    [SerializeField] private bool _isPause;
    private static int _isVRMode;
    private static int _music;
    private static int _noAds;
    private static int _highestLevel;
    private static int _coins;
    [SerializeField] private int _selectedLevel;

    public static int[] levelStars;
    private static int _endlessScore;

    public static GameData instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A later copy removes itself and returns before loading, so settings are read only
            // once.
            Destroy(gameObject);
            return;
        }

        LoadGameSetting();
        LoadPlayerProgress();
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        Input.gyro.enabled = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void LoadGameSetting()
    {
        _noAds = PlayerPrefs.GetInt("noAds", 0);
        _music = PlayerPrefs.GetInt("music", 1);
    }

    public void LoadPlayerProgress()
    {
        levelStars = new int[levelCount];
        for (int i = 0; i < levelCount; i++)
        {
            // Per-level keys run from "levelStar0" to "levelStar11".
            levelStars[i] = PlayerPrefs.GetInt("levelStar" + i, 0);
        }

        // Goes through the setters, so values already higher in memory are kept.
        endlessScore = PlayerPrefs.GetInt("endlessScore", 0);
        highestLevel = PlayerPrefs.GetInt("highestLevel", 0);
        selectedLevel = highestLevel;

        // Assigned to the field so no coins event fires during loading.
        _coins = PlayerPrefs.GetInt("coins", 0);
    }

    public static void SavePlayerProgress()
    {
        PlayerPrefs.SetInt("endlessScore", endlessScore);
        // The endless score is reported on every progress save, even when unchanged.
        SocialManager.ReportScore(endlessScore, "endlessScore");

        PlayerPrefs.SetInt("highestLevel", highestLevel);
        for (int i = 0; i < levelStars.Length; i++)
        {
            PlayerPrefs.SetInt("levelStar" + i, levelStars[i]);
        }

        PlayerPrefs.SetInt("coins", _coins);
    }

    public static void SaveGameData()
    {
        PlayerPrefs.SetInt("noAds", _noAds);
        PlayerPrefs.SetInt("coins", _coins);
    }
}
