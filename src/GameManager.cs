/*
 * Central scene object that other scripts reach through the lazily found Instance. It holds
 * references to the menu and gameplay panels, boards and strikers, plus the shared mode flags and
 * the games counter used for the rate prompt. It stores the ad-removal state as the string "True"
 * or "False" in PlayerPrefs. On start it shows the main menu and begins the menu music, and
 * pressing Escape while the main menu is visible quits.
 */
using UnityEngine;
public class GameManager : MonoBehaviour
{
    
    // static instance of the class
    static GameManager instance;

    private GameManager()
    {
    }

    #region Properties

    /// <summary>
    /// Return the static instance
    /// </summary>
    public static GameManager Instance
    {
        // The scene is searched only while no instance is cached, so the first caller, even Awake
        // on this same object, triggers the lookup.
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<GameManager>();
            }

            return instance;
        }
    }

    public string AdsRemoved
    {
        // A missing key is first seeded with "False", so on a fresh install callers comparing
        // against "False" see ads enabled.
        get
        {
            if (!PlayerPrefs.HasKey("AdsRemoved"))
            {
                PlayerPrefs.SetString("AdsRemoved", "False");
            }
            adsRemoved = PlayerPrefs.GetString("AdsRemoved");
            return adsRemoved;
        }
        set 
        { 
            adsRemoved = value;
            PlayerPrefs.SetString("AdsRemoved", value);
        }
    }
    #endregion
    #region Class methods

    private void Awake()
    {
        GameManager.Instance.isSoundPaused = false;
    }

    // Use this for initialization
    void Start()
    {
        Input.multiTouchEnabled = false;
        mainMenu.SetActive(true);
        SoundManager.Instance.Play_BGM(SoundManager.Instance.mainMenuBGM);
        games = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && mainMenu.activeSelf == true)
        {
            Application.Quit();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Exit Game");

        }

    }

    public void RateUsBtnCallBack()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.brilalio.carrom.multiplayer.board");

    }


    #region Singleton check

    public void OnDestroy()
    {
        if (GameObject.FindGameObjectsWithTag("GameManager").Length < 1)
        {
        }

    }

    public void Destroy()
    {


    }

    public void OnDisable()
    {

    }




    #endregion

    #endregion
    #region Variables

    private string adsRemoved;
    /// <summary>
    /// Counts mode selections; the menu handlers reset it to 0 once it reaches 3.
    /// </summary>
    public int games;

    #region Panel assignments

    public GameObject mainMenu;
    public GameObject quit;
    public GameObject gameplay;
    public GameObject pause;
    public GameObject settings;
    public GameObject instructions;
    public GameObject characterSelection;
    public GameObject rateUs;
    public GameObject offlineGameplay,gameOver, onlineGameplay, aiGameplay;
    
    
    #endregion


    public string currentLevel;
    public bool multiplayer,ai;


    public bool isPaused;
    public bool isSoundPaused;
    public string p2Name, p1Name;
    public GameObject offlineBoard, onlineBoard,aiBoard;
    public GameObject aiStriker, offlineStriker, freeStriker;

    #endregion
}
