/*
 * Boots the client and switches between stage and menu. Awake registers the instance in ClientInfo
 * and starts InitializeClient. That coroutine plays the splash clip, then sets up balancing,
 * localization, version, plugins and the player profile in that order, sets Initialized, and
 * starts either the intro or the loading chain. Entering a stage and returning to the menu both
 * show the global loading overlay through AsynchStatusController before tearing down or clearing
 * UI, and leave the actual loading to StartupLoadingMgr. InitializeData and InitializePlugins
 * guard themselves with flags, so repeated calls do nothing.
 */
using System;
using LH.DataModels;
using LH.GameData;
using UnityEngine;
using System.Collections;
using MeldeTroLib.Text;

public class CoreStateMgr : MonoBehaviour {
    public static LocaConfig LocaConfig = new LocaConfig();
    
    /// <summary>
    /// Backed by the static ClientInfo.CoreStateMgr, so code reading either one sees the same
    /// reference.
    /// </summary>
    public static CoreStateMgr Instance
    {
        get
        {
            return ClientInfo.CoreStateMgr;
        }
        set
        {
            ClientInfo.CoreStateMgr = value;
        }
    }

    public StartupLoadingMgr m_StartupLoadingMgr;
    public AsynchStatusController AsynchStatusController;
    public Transform GameRoot;

    [HideInInspector] public bool Initialized = false;

    [HideInInspector] public StageController m_StageController;
    [HideInInspector] public GameMenuController m_IngameMenuController;
    [HideInInspector] public MainCharacterController m_CharacterController;



    private Transform m_GuiRoot;

    [SerializeField]
    private Animation m_SplashAnim;

    [HideInInspector]
    public int m_LevelSelected = 1;

    [HideInInspector] public Transform m_StageRoot;
    [HideInInspector] public bool m_StageRootIsSet = false;
    [HideInInspector] public bool m_IsPaused;

    public Camera m_GUICamera;

    private bool m_initalizedData = false;
    private bool m_pluginsInitalized = false;


	// Use this for initialization
	
	public void Awake() {
        Time.timeScale = 1.0f;

        // This only logs; execution continues, and the assignment below makes the newest instance
        // the registered one.
        if (Instance != null) {
            Debug.LogError("Trying to create second instance of CoreStateMgr");
            
        }

        m_GuiRoot = this.gameObject.transform;

        Instance = this;        
        StartCoroutine(InitializeClient());
        
        Screen.orientation = ScreenOrientation.AutoRotation;
        // Portrait and upside-down portrait are excluded from auto-rotation.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Time.timeScale = 1.0f;
    }

    public void AddToRoot(Transform obj)
    {
        Debug.Log("Add to Root: " + obj.gameObject.name);
        obj.gameObject.transform.parent = m_GuiRoot;
    }

    IEnumerator InitializeClient() {
        yield return StartCoroutine(ShowSplashScreens());

        // Init balancing first
        InitializeBalancing();

        // Init loca
        LocaInitializer.InitDefaultLoca();

        Version.ParseVersionNumber();
        
        InitializePlugins();

        // Must run before the IntroPlayed check below, which reads the ClientInfo.Player created
        // here.
        InitializeData();

        Initialized = true;
        yield return new  WaitForEndOfFrame();

        DIContainer.GetChartBoostWrapper().ShowInterstitialWithLocation("AppStart");

        if (!ClientInfo.Player.BaseData.IntroPlayed) {
            m_StartupLoadingMgr.StartIntro();
        } else {
            StartCoroutine(StartLoadingChain());
        }
    }
    
    private IEnumerator ShowSplashScreens(){
        m_SplashAnim.Play();
        // The wait ends 0.25 seconds before the clip does; a 3-second clip lets initialization
        // continue after 2.75 seconds.
        yield return new WaitForSeconds(m_SplashAnim["SplashScreens"].length - 0.25f);
    }

    private IEnumerator StartLoadingChain() {
        // Polls once per frame until the UI manager exists, because the overlay and the loading
        // chain depend on it.
        while(CoreUIMgr.Instance == null) {
            yield return new WaitForEndOfFrame();
        }
        Instance.AsynchStatusController.ShowGlobalLoading(LocaHelper.Tr("loading_desc", "Lade"));
        m_StartupLoadingMgr.StartInitialLoadingChain();
    }
    
    private static void InitializeBalancing() {
        TaskBalancingDataProvider.Init();
        CollectableBalancingDataProvider.Init();
        GlobalBalancingDataProvider.Init();
        CoinShopBalancingDataProvider.Init();
        IapBalancingDataProvider.Init();
    }

    public void InitializeData() {
        if (m_initalizedData) {
            return;
        }
        m_initalizedData = true;

        // A failed load or an invalid profile is replaced by a new player; a valid profile that
        // fails the newer check is converted instead.
        if (!ProfileMgr<PlayerData>.GetProfileMgr().LoadCurrentProfile() || !PlayerOperations.IsProfileValid()) {
            PlayerOperations.CreateNewPlayer();
        } else if (!PlayerOperations.IsNewProfileValid()) {
            PlayerOperations.ConvertToNewProfile();
        }

        ClientInfo.Player = new PlayerGameData(ProfileMgr<PlayerData>.GetProfileMgr().CurrentProfile);

        // The level-up check runs only for players below level 100.
        if (ClientInfo.Player.BaseData.Level < 100) {
            PlayerOperations.CheckForLevelup(ClientInfo.Player.BaseData);
        }
        
        // Saved immediately, so a newly created or converted profile is persisted.
        ProfileMgr<PlayerData>.GetProfileMgr().SaveCurrentProfile();
        Debug.Log("Client initialized");
        
    }

    internal void InitStage()
    {
        Debug.Log("Init new stage");
        ClientInfo.Player.CurrentStage = new StageGameData();
    }

    public IEnumerator StartStage() {
        Instance.AsynchStatusController.ShowGlobalLoading(LocaHelper.Tr("loading_desc", "Lade"));
        // Waits IrisDelayTime (1 second by default) after showing the overlay before the UI root
        // is cleared.
        yield return new WaitForSeconds(Instance.AsynchStatusController.IrisDelayTime);
        Debug.Log("Start stage");

        CoreUIMgr.Instance.Initialized = false;
        CoreUIMgr.Instance.ClearUIRoot();

        Debug.Log("Laod Game_STAge");

        SoundManager.Instance.PlayGameMusic();
        yield return StartCoroutine(m_StartupLoadingMgr.LoadingGameLevels());
    }

    /// <summary>
    /// Needs both m_StageController and m_IngameMenuController to be set; unused assets are
    /// released after both destroy calls.
    /// </summary>
    private void UnloadStage(){
        Destroy(m_StageController.gameObject);    
        Destroy(m_IngameMenuController.gameObject);
        
        Resources.UnloadUnusedAssets();         
    }    

    internal void GoToMenu(string name)
    {
        Instance.AsynchStatusController.ShowGlobalLoading(LocaHelper.Tr("loading_desc", "Lade"));
        // The overlay is requested first, so the stage and menu objects are destroyed behind it.
        UnloadStage();

        m_GUICamera.clearFlags = CameraClearFlags.SolidColor;
        CoreUIMgr.Instance.SetReloadMenu(name);
        m_StartupLoadingMgr.StartInitialLoadingChain();
    }

    internal void OnTriggerCompleted(string taskName, TriggerTypes type, string paramName, int value, string flurryValue)
    {
    // Completions whose last argument is "bought" produce no toaster.
    if (flurryValue != "bought") 
    {
		Debug.Log ("OpenTaskCompletion    value = "+value);
        string toasterText = LocaConverter.GetTaskLabelText(type, paramName, value);
        
      CoreUIMgr.Instance.m_ToasterController.ShowToaster(toasterText);
		}
    }

    internal void InitializePlugins() {
        //Don't initialize twice
        if (m_pluginsInitalized) {
            return;
        }
        m_pluginsInitalized = true;

        DIContainer.GetGameCenterWrapper().GameCenterAuthenticateLocalPlayer();
        DIContainer.GetChartBoostWrapper().StartChartBoost(new ChartBoostConfigImpl());

        PurchaseSystemManager.Initialize(GoogleAppKeyConfig.GetAppKey());

        DIContainer.GetAppirater().Initialize("YOUR_APPSTORE_APP_ID", new AppiraterConfig { UsesUntilPrompt = 5 }, false);

        DIContainer.GetAnalyticsPluginMgr().Init();
    }
}
