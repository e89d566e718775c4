/*
 * Drives the splash screen: it loads the Game scene additively in the background, asks the server
 * through MySocket whether this build needs updating, refreshes the downloadable level bundles,
 * then syncs the player's account before showing a login panel or a start button. Two coroutines
 * start together in OnEnable and meet only through shared fields: LoadScene raises
 * loadSceneProgress to 100, the account path sets snsLoginProgress to 100, and UpdateProgress
 * blends both into the slider. The Show...AfterLoadComplete coroutines hold the UI until the scene
 * load is done. StartGame then activates the held scene, starts level 1 or the house, and unloads
 * the splash scene.
 */
using UnityEngine;
using System.Collections;
using RalbeVo;
using System;
using System.IO;
using System.Collections.Generic;
using Assets._Solsalor.Match_Tree_Engine.Scripts.Load;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PopFish;

public class StartPageSns : MonoBehaviour
{
    public Transform updateDialog;

    /// <summary>
    /// Set when StartSync begins; PrepareToStart only logs the time passed since it.
    /// </summary>
    DateTime startTime;
    public Slider slider;
    public GameObject startButton;
    public GameObject loginMethodPanel;

    public GameObject loginLoading;

    /// <summary>
    /// Scene-load progress from 0 to 100, raised one step per frame by LoadScene; the login panel
    /// and start button wait until it reaches 100.
    /// </summary>
    int loadSceneProgress;

    /// <summary>
    /// Either 0 or 100: set to 100 when the account sync succeeds or fails, or at once when there
    /// is no account to sync.
    /// </summary>
    int snsLoginProgress;
    public float minWaitTime = 5f;

    /// <summary>
    /// The held Game scene load, kept so PrepareToStart can release its activation later.
    /// </summary>
    private AsyncOperation operation;

    /// <summary>
    /// Opens the store page for this app on Android or iOS; on any other platform urlStr stays
    /// empty and nothing opens.
    /// </summary>
    public void UpdateVersion()
    {
        string urlStr = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                urlStr = "market://details?id=" + Application.bundleIdentifier;
                break;
            case RuntimePlatform.IPhonePlayer:
                urlStr = "itms-apps://itunes.apple.com/app/id" + PopSettingAssistant.main.appId;
                break;
        }
        if (urlStr != string.Empty)
        {
            Application.OpenURL(urlStr);
        }
    }

    void Start()
    {
        //SDK统计
        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", "HappyUniverse");
    }

    /// <summary>
    /// The version check and the scene load run side by side; neither waits for the other here.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(StartChcekVersion());
        StartCoroutine(LoadScene());
    }

    IEnumerator StartChcekVersion()
    {
        // MySocket.main may not exist yet when this object is enabled, so this polls once per
        // frame until it does.
        while (MySocket.main == null)
        {
            yield return 0;
        }
        RequestCheckVersion request = new RequestCheckVersion(PopSettingAssistant.main.build);
        MySocket.main.Send(request);
        MySocket.main.SocketSuccess += OnCheckVersionRequestSuccess;
        MySocket.main.SocketFailed += OnCheckVersionRequestFailed;
        // The update dialog stays hidden unless a response asks for an update.
        updateDialog.gameObject.SetActive(false);
    }

    void OnCheckVersionRequestSuccess(object sender, EventArgs e)
    {
        // Both handlers come off together so this one-shot check does not react to later socket
        // events.
        MySocket.main.SocketSuccess -= OnCheckVersionRequestSuccess;
        MySocket.main.SocketFailed -= OnCheckVersionRequestFailed;
        StartCoroutine(opreateSender(sender, e));
    }

    void OnCheckVersionRequestFailed(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnCheckVersionRequestSuccess;
        MySocket.main.SocketFailed -= OnCheckVersionRequestFailed;
        // A failed check skips the level refresh and the account sync and goes straight to the
        // start button once the scene is loaded.
        OnRequestFailed(this, EventArgs.Empty);
    }

    /// <summary>
    /// Acts on the version response in order: a needed update shows the dialog and stops there;
    /// otherwise the level bundles are brought up to date, the account sync starts, and both
    /// bundles are read into the level tables. A response that is not a VersionResponse is handled
    /// as a failure.
    /// </summary>
    IEnumerator opreateSender(object sender, EventArgs e) {
        VersionResponse response = e as VersionResponse;
        if (response != null)
        {
            if (response.needUpdate)
            {
                if (updateDialog != null)
                {
                    updateDialog.gameObject.SetActive(true);
                }
            }
            else
            {
                // No level version from the server means every cached .assetbundle is deleted and
                // the stored version and URL are cleared, so UpdateLevel later has no cached
                // bundle to read.
                if (response.levelVersionInfo == null || response.levelVersionInfo.levelVersionName.Length == 0)
                {
                    string[] fileName = Directory.GetFiles(Application.persistentDataPath + "/");
                    for (int i = 0; i < fileName.Length; i++)
                    {
                        if (fileName[i].EndsWith(".assetbundle"))
                        {
                            // GetFiles returns full paths, so an empty prefix is passed.
                            DeleteFile(string.Empty, fileName[i]);
                        }
                    }
                    PlayerPrefs.SetString("levelVersion", string.Empty);
                    PlayerPrefs.SetString("levelVersionUrl", string.Empty);
                }
                else
                {
                    string s_version = PlayerPrefs.GetString("levelVersion");
                    // A new version name downloads both bundles from the given URL before the name
                    // is saved.
                    if (!response.levelVersionInfo.levelVersionName.Equals(s_version))
                    {
                        PlayerPrefs.SetString("levelVersionUrl", response.levelVersionInfo.levelVersionUrl);
                        yield return StartCoroutine(loadAssetbundleToLocal(response.levelVersionInfo.levelVersionUrl, "UpdateLevel.assetbundle"));
                        yield return StartCoroutine(loadAssetbundleToLocal(response.levelVersionInfo.levelVersionUrl, "UpdateLevelTree.assetbundle"));
                        PlayerPrefs.SetString("levelVersion", response.levelVersionInfo.levelVersionName);
                    }
                    else
                    {
                        // Same version: only bundles missing from the folder are downloaded again,
                        // such as one deleted after an earlier failed download.
                        string[] names = Directory.GetFiles(Application.persistentDataPath + "/");
                        bool needLevel = true;
                        bool needLevelTree = true;
                        for (int i = 0; i < names.Length; i++)
                        {
                            if (names[i].EndsWith("UpdateLevel.assetbundle"))
                            {
                                needLevel = false;
                            }
                            if (names[i].EndsWith("UpdateLevelTree.assetbundle"))
                            {
                                needLevelTree = false;
                            }
                        }
                        if (needLevel)
                        {
                            yield return StartCoroutine(loadAssetbundleToLocal(response.levelVersionInfo.levelVersionUrl, "UpdateLevel.assetbundle"));
                        }
                        if (needLevelTree)
                        {
                            yield return StartCoroutine(loadAssetbundleToLocal(response.levelVersionInfo.levelVersionUrl, "UpdateLevelTree.assetbundle"));
                        }                        
                    }
                }
                // These run one after another: the account sync starts, then each cached bundle
                // replaces its level table.
                yield return StartCoroutine(StartSync());
                yield return StartCoroutine(UpdateLevel("UpdateLevel.assetbundle"));
                yield return StartCoroutine(UpdateLevel("UpdateLevelTree.assetbundle"));
            }
        }
        else {
            OnRequestFailed(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Only starts the account step; the sync result arrives later through the RequestSuccess and
    /// RequestFailed events.
    /// </summary>
    IEnumerator StartSync()   
    {
        while (MySocket.main == null)
        {
            yield return 0;
        }
        startTime = DateTime.Now;
        if (hasAccount())
        {
            // The saved profile's sns type is restored as the login type before syncing.
            PopSettingAssistant.main.loginSnsType = (SnsBase.SnsType)ProfileAssistant.main.local_profile.snsType;
            SpineSDKUserMgr.main.RequestSuccess += OnRequestSuccess;
            SpineSDKUserMgr.main.RequestFailed += OnRequestFailed;
            SpineSDKUserMgr.main.SynUserData();
        }
        else
        {
            // With no account there is nothing to sync, so this share of the bar is complete and
            // the login choice is shown once the scene is loaded.
            snsLoginProgress = 100;
            StartCoroutine(ShowLoginMethodAfterLoadComplete());
        }
    }

    /// <summary>
    /// True in three cases: a current user whose id is not the temporary one; a profile with no sns
    /// id, sns type 0 and a unique code; or a profile with both an sns id and a nonzero sns type.
    /// Anything else, such as an sns id with type 0, gives false.
    /// </summary>
    bool hasAccount()
    {
        if (PopUserManager.main.popUser != null &&
            PopUserManager.main.popUser.userId != PopUserManager.TEMP_USER_ID)
        {
            return true;
        }
        if ((string.IsNullOrEmpty(ProfileAssistant.main.local_profile.snsId)) &&
            (ProfileAssistant.main.local_profile.snsType == 0) && 
            (!string.IsNullOrEmpty(ProfileAssistant.main.local_profile.unique_Code)))
        {
            return true;
        }
        if ((!string.IsNullOrEmpty(ProfileAssistant.main.local_profile.snsId)) &&
            (ProfileAssistant.main.local_profile.snsType != 0))
        {
            return true;
        }
        return false;        
    }

    /// <summary>
    /// Unsubscribing both handlers means later SpineSDKUserMgr requests no longer reach this
    /// screen's flow.
    /// </summary>
    void OnRequestSuccess(object sender, EventArgs e)
    {
        Debug.Log("Connection success! ");
        SpineSDKUserMgr.main.RequestSuccess -= OnRequestSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnRequestFailed;
        snsLoginProgress = 100;
        UpdateProgress();
        StartCoroutine(ShowStartButtonAfterLoadComplete());
    }
    /// <summary>
    /// Failure takes the same path as success: the handlers come off, the bar completes and the
    /// start button follows the scene load; only the log differs.
    /// </summary>
    void OnRequestFailed(object sender, EventArgs e)
    {
        Debug.Log("Create user connection failed! Creating temp user!");
        SpineSDKUserMgr.main.RequestSuccess -= OnRequestSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnRequestFailed;
        snsLoginProgress = 100;
        UpdateProgress();
        StartCoroutine(ShowStartButtonAfterLoadComplete());
    }

    /// <summary>
    /// Polls each frame so the login panel never appears before the scene is ready to activate.
    /// </summary>
    IEnumerator ShowLoginMethodAfterLoadComplete()
    {
        while (loadSceneProgress < 100)
        {
            yield return 0;
        }
        ShowLoginMethod();
    }

    IEnumerator ShowStartButtonAfterLoadComplete()
    {
        while (loadSceneProgress < 100)
        {
            yield return 0;
        }
        ShowStartButton();
    }

    /// <summary>
    /// Each of the four Show methods leaves exactly one of the login panel, slider, start button
    /// and loading indicator active.
    /// </summary>
    void ShowLoginMethod()
    {
        loginMethodPanel.SetActive(true);
        slider.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        loginLoading.gameObject.SetActive(false);
    }

    void ShowSlider()
    {
        loginMethodPanel.SetActive(false);
        slider.gameObject.SetActive(true);
        startButton.gameObject.SetActive(false);
        loginLoading.gameObject.SetActive(false);
    }

    void ShowStartButton()
    {
        loginMethodPanel.SetActive(false);
        slider.gameObject.SetActive(false);
        startButton.gameObject.SetActive(true);
        loginLoading.gameObject.SetActive(false);
    }

    void ShowLoginLoading()
    {
        loginMethodPanel.SetActive(false);
        slider.gameObject.SetActive(false);
        startButton.gameObject.SetActive(false);
        loginLoading.gameObject.SetActive(true);
    }
    /// <summary>
    /// Loads Game additively but holds activation, so its progress stops at 0.9 until
    /// allowSceneActivation is set. The shown value climbs at most one point per frame toward the
    /// real progress, then from 90 up to 100 once loading reaches 0.9, so loadSceneProgress reaches
    /// 100.
    /// </summary>
    IEnumerator LoadScene()
    {
        operation = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);
        operation.allowSceneActivation = false;
        int displayProgress = 0;
        int toProgress = 0;
        while (operation.progress < 0.9f)
        {
            toProgress = (int)(operation.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                loadSceneProgress += 1;
                UpdateProgress();
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            loadSceneProgress += 1;
            UpdateProgress();
            yield return new WaitForEndOfFrame();
        }
    }

    private void UpdateProgress()
    {
        // Scene load weighs 80% and the account step 20%: load 50 with login 0 gives 40, a slider
        // value of 0.4; both at 100 give 1.0.
        float p = loadSceneProgress * 0.8f + snsLoginProgress * 0.2f;
        slider.value = (p / 100);
    }

    /// <summary>
    /// Waits one frame, lets the held Game scene activate and waits until it is done, then makes it
    /// the active scene before touching objects in it.
    /// </summary>
    IEnumerator PrepareToStart()
    {
        yield return 0;
        DateTime reqEndTime = DateTime.Now;
        // The difference of the two converted times is divided by 1000 and only logged.
        float passedTime = ((PopUtils.ConvertDateTimeLong(reqEndTime) - PopUtils.ConvertDateTimeLong(startTime)) / 1000f);
        Debug.Log("time2!!!! " + passedTime);

        operation.allowSceneActivation = true;
        while (!operation.isDone)
        {
            yield return 0;
        }
        Scene gameScene = SceneManager.GetSceneByName("Game");
        SceneManager.SetActiveScene(gameScene);
        // A FirstPass value of 0, which is also what an unset key returns, starts level 1; any
        // other value loads the common house.
        if (PlayerPrefs.GetInt("FirstPass") == 0)
            FirstPass();
        else
            HouseManager.main.LoadHouse("CommonHouse");
        if (SpineSDKUserMgr.main.isLoggedin)
        {
            SpineSDK.main.SDKLanuchAnnoucement();
        }
        // The splash scene is unloaded last, after the game scene is active.
        SceneManager.UnloadSceneAsync("SplashScene");
    }

    /// <summary>
    /// Called by both login handlers; it needs operation from LoadScene to exist.
    /// </summary>
    public void StartGame()
    {
        StartCoroutine(PrepareToStart());
        SpineSDK.main.SDKLogCostomEvent("login");
    }

    public void wxLogin(string s) 
    {
        SnsWeChatImp.finishLogin(s);
    }

    public void FacebookLogin()
    {
        SnsBase fb = SnsBaseFactory.LoadSnsSDK(SnsBase.SnsType.FACEBOOK);
        // Only a result of 0 proceeds; any other result leaves the login panel as it is.
        fb.Login((ret) =>
        {
            if (ret == 0)
            {
                ShowLoginLoading();
                PopSettingAssistant.main.loginSnsType = SnsBase.SnsType.FACEBOOK;
                SpineSDKUserMgr.main.RequestSuccess += OnRequestSnsLoginSuccess;
                SpineSDKUserMgr.main.RequestFailed += OnRequestSnsLoginFailed;
                // The sync outcome comes back through OnRequestSnsLoginSuccess or
                // OnRequestSnsLoginFailed, and both start the game.
                SpineSDKUserMgr.main.SynUserData();
                SpineSDK.main.SDKLogCostomEvent("register");
                FacebookSDK.LogCustomEvent("register");
            }
        });
    }

    public void GuestLogin()
    {
        ShowLoginLoading();
        // Guest login syncs with sns type NONE through the same handlers as Facebook login.
        PopSettingAssistant.main.loginSnsType = SnsBase.SnsType.NONE;
        SpineSDKUserMgr.main.RequestSuccess += OnRequestSnsLoginSuccess;
        SpineSDKUserMgr.main.RequestFailed += OnRequestSnsLoginFailed;
        SpineSDKUserMgr.main.SynUserData();
        SpineSDK.main.SDKLogCostomEvent("register");
        FacebookSDK.LogCustomEvent("register");   
    }

    /// <summary>
    /// Starts level 1 directly: loads the common house data, sets LevelProfile.main to its level 1
    /// and starts the field.
    /// </summary>
    void FirstPass()
    {
        HouseManager.main.LoadHouseData("CommonHouse");
        Guide.LoadLevel(1);
        LevelProfile.main = HouseManager.main.GetCurrentHouse().GetLevel(1);
        FieldAssistant.main.StartLevel(false);
    }

    void OnRequestSnsLoginSuccess(object sender, EventArgs e)
    {
        Debug.Log("Connection success! ");
        SpineSDKUserMgr.main.RequestSuccess -= OnRequestSnsLoginSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnRequestSnsLoginFailed;
        StartGame();        
    }
    void OnRequestSnsLoginFailed(object sender, EventArgs e)
    {
        Debug.Log("Create user connection failed! Creating temp user!");
        SpineSDKUserMgr.main.RequestSuccess -= OnRequestSnsLoginSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnRequestSnsLoginFailed;
        StartGame();        
    }

    /// <summary>
    /// Downloads url + name and writes the bytes to the persistent data folder under the same name;
    /// the two strings are joined directly, so url must end with a separator.
    /// </summary>
    IEnumerator loadAssetbundleToLocal(string url, string name)
    {
        Debug.Log("load Zip To Local : " + url + name);
        string path = url + name;
        WWW w = new WWW(path);
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
            Debug.Log("re try " + path);
            // The old bundle of this name goes, so that the next start downloads it again.
            DeleteFile(Application.persistentDataPath + "/", name);
            yield break;
        }
        if (w.isDone)
        {
            byte[] bytes = w.bytes;
            int fsize = bytes.Length;
            CreateModelFile(Application.persistentDataPath + "/", name, bytes, fsize);
        }
    }

    /// <summary>
    /// Writes the first length bytes of info to path + name; an existing file is deleted and
    /// recreated first, so no old content remains.
    /// </summary>
    void CreateModelFile(string path, string name, byte[] info, int length)
    {
        Stream sw;
        FileInfo fi = new FileInfo(path + name);
        if (!fi.Exists)
        {
            sw = fi.Create();
        }
        else
        {
            fi.Delete();
            sw = fi.Create();
        }
        sw.Write(info, 0, length);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// Removes path + name if it exists; a missing file is simply skipped.
    /// </summary>
    void DeleteFile(string path, string name)
    {
        FileInfo fi = new FileInfo(path + name);
        if (!fi.Exists)
        {
            return;
        }
        else
        {
            fi.Delete();
        }
    }

    /// <summary>
    /// Reads a cached bundle from the persistent data folder and takes its main asset as a level
    /// tree; UpdateLevel.assetbundle feeds LoadLevelData.allLevel and any other name feeds allTree.
    /// A read error leaves both tables as they were.
    /// </summary>
    IEnumerator UpdateLevel(string name)
    {
        string spath = "file:///" + Application.persistentDataPath + "/" + name;
        Debug.Log(spath);
        WWW www = new WWW(spath);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            Debug.Log("re connect");
            yield break;
        }
        else
        {
            AssetBundle loadedAssetBundle = www.assetBundle;
            GameObject obj = loadedAssetBundle.mainAsset as GameObject;
            if (name.Equals("UpdateLevel.assetbundle"))
            {
                UpdateLevel(ref LoadLevelData.allLevel, obj);
            }
            else 
            {
                UpdateLevel(ref LoadLevelData.allTree, obj);
            }
            // The levels are read, so the bundle and its download are let go.
            loadedAssetBundle.Unload(false);
            www.Dispose();
        }
    }

    /// <summary>
    /// Rebuilds the table from every Level under ga, inactive ones included. Each profile is keyed
    /// by levelReplace and its level set to the same number, so a child with level 3 and
    /// levelReplace 7 is stored at key 7 as level 7; a later child with the same key replaces the
    /// earlier one. A null ga leaves the table empty.
    /// </summary>
    void UpdateLevel(ref Dictionary<int, LevelProfile> all, GameObject ga)
    {
        all.Clear();
        if (ga != null)
        {
            foreach (Level level in ga.transform.GetComponentsInChildren<Level>(true))
            {
                int levelId = level.profile.levelReplace;
                if (level.profile.level != level.profile.levelReplace)
                {
                    level.profile.level = level.profile.levelReplace;
                }
                if (all.ContainsKey(levelId))
                {
                    all[levelId] = level.profile;
                }
                else
                {
                    all.Add(level.profile.levelReplace, level.profile);
                }
            }
        }
    }
}
