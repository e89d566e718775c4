/*
 * Drives the splash screen. On enable it starts loading the Game scene additively in the
 * background with activation held back, and it sends a socket request that checks the build
 * version. If no update is required, level bundles are downloaded or kept according to the
 * server's level version name. The user data sync is then started, and the bundles on disk are
 * read back into the level dictionaries of LoadLevelData. When loading reaches its end a start
 * button appears. Login callbacks then call GotoGameScene, which lets the held scene activate,
 * makes it active, opens either the first level or the common house, and unloads the splash scene.
 */
using RalbeVo;
using UnityEngine;
using UnityEngine.UI;
using System;

using System.Security;
using System.IO;
using System.Collections.Generic;
using Assets._Solsalor.Match_Tree_Engine.Scripts.Load;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Advertisements;
using PopFish;

public class StartPage : MonoBehaviour
{

    /// <summary>
    /// Instance is set in Awake and main in Start; both refer to this same component.
    /// </summary>
    public static StartPage Instance;
    public Transform updateDialog;
    /// <summary>
    /// Set when the user data sync begins and read in PrepareToStart to log the elapsed time.
    /// </summary>
    DateTime startTime;
    public Slider slider;
    public GameObject startButton;

    public static StartPage main;
    /// <summary>
    /// Created by LoadScene and activated by PrepareToStart, so PrepareToStart needs LoadScene to
    /// have run first.
    /// </summary>
    AsyncOperation operation;
    public float minWaitTime = 5.0f;

    //检查更新
    public void UpdateVersion()
    {
        string url = string.Empty;
        // Only Android and iPhone get a store link; on any other platform url stays empty and
        // nothing is opened.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                url =
                    "market://details?id=" + Application.bundleIdentifier;
                break;
            case RuntimePlatform.IPhonePlayer:                
                url = "itms-apps://itunes.apple.com/app/id" + PopSettingAssistant.main.appId;
                break;
        }
        if (url != string.Empty)
        {
            Application.OpenURL(url);
        }
    }

    void Start()
    {
        main = this;
        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DCAGENT_APP_ID", "HappyUniverse");
    }
    
    void Awake()
    {
        Instance = this;

    }

    void OnEnable()
    {
        // The version check and the scene load run side by side and do not wait for each other.
        StartCoroutine(StartChcekVersion());
        StartCoroutine(LoadScene());
    }

    IEnumerator StartChcekVersion()
    {
        // Waits frame by frame until the socket exists, since the request cannot be sent before
        // then.
        while (MySocket.main == null)
        {
            yield return 0;
        }
        RequestCheckVersion request = new RequestCheckVersion(PopSettingAssistant.main.build);                        
        Debug.LogError("检查版本");
        MySocket.main.Send(request);
        // Each handler removes both subscriptions when it runs, so only one of them fires per
        // check.
        MySocket.main.SocketSuccess += OnCheckVersionRequestSuccess;
        MySocket.main.SocketFailed += OnCheckVersionRequestFailed;
        updateDialog.gameObject.SetActive(false);
    }

    private void OnCheckVersionRequestSuccess(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnCheckVersionRequestSuccess;
        MySocket.main.SocketFailed -= OnCheckVersionRequestFailed;
        Debug.LogError("检查版本成功！");
        StartCoroutine(opreateSender(sender, e));
    }

    private IEnumerator opreateSender(object sender, EventArgs e)
    {
        // Anything other than a VersionResponse is treated as a failed request.
        VersionResponse version = e as VersionResponse;        
        if (version != null)
        {
            // When an update is needed, only the dialog is shown; no bundles are touched and the
            // user sync does not start.
            if (version.needUpdate)
            {
                if (updateDialog != null)
                {
                    updateDialog.gameObject.SetActive(true);
                }
            }
            else
            {
                // No level version from the server means every downloaded bundle is removed and
                // the stored version and URL are cleared. GetFiles already returns full paths,
                // hence the empty path given to DeleteFile.
                if (version.levelVersionInfo == null || version.levelVersionInfo.levelVersionName.Length == 0)
                {
                    string[] ss = Directory.GetFiles(Application.persistentDataPath + "/");
                    foreach (string s in ss)
                    {
                        if (s.EndsWith(".assetbundle"))
                        {
                            DeleteFile(string.Empty, s);
                        }
                    }
                    PlayerPrefs.SetString("levelVersion", String.Empty);
                    PlayerPrefs.SetString("levelVersionUrl", String.Empty);
                }
                else
                {
                    string local_version = PlayerPrefs.GetString("levelVersion");//获取本地的version
                    // A different name, including the first run when nothing is stored, triggers a
                    // fresh download of both bundles; the new name is saved only after both
                    // downloads have been awaited.
                    if (!version.levelVersionInfo.levelVersionName.Equals(local_version))
                    {
                        PlayerPrefs.SetString("levelVersionUrl", version.levelVersionInfo.levelVersionUrl);//保存服务器的URL
                        yield return StartCoroutine(loadAssetbundleToLocal(version.levelVersionInfo.levelVersionUrl, "UpdateLevel.assetbundle"));
                        yield return StartCoroutine(loadAssetbundleToLocal(version.levelVersionInfo.levelVersionUrl, "UpdateLevelTree.assetbundle"));
                        PlayerPrefs.SetString("levelVersion", version.levelVersionInfo.levelVersionName);//下载之后保存服务器的version
                    }
                    else
                    {
                        // Same version: only bundles missing from disk are downloaded again.
                        string[] names = Directory.GetFiles(Application.persistentDataPath + "/");
                        bool lv = true;
                        bool lt = true;
                        foreach (string s in names)
                        {
                            // The suffix checks do not overlap, because
                            // "UpdateLevelTree.assetbundle" does not end in
                            // "UpdateLevel.assetbundle", so each flag tracks one file.
                            if (s.EndsWith("UpdateLevel.assetbundle"))
                            {
                                lv = false;
                            }
                            if (s.EndsWith("UpdateLevelTree.assetbundle"))
                            {
                                lt = false;
                            }
                        }
                        if (lv)
                        {
                            yield return StartCoroutine(loadAssetbundleToLocal(version.levelVersionInfo.levelVersionUrl, "UpdateLevel.assetbundle"));
                        }
                        if (lt)
                        {
                            yield return StartCoroutine(loadAssetbundleToLocal(version.levelVersionInfo.levelVersionUrl, "UpdateLevelTree.assetbundle"));
                        }
                    }
                }

                // The sync is only started here, not awaited, before both bundles are read from
                // disk; a bundle that fails to load leaves its dictionary as it was.
                yield return StartCoroutine(StartSync());
                //*************还原下载的子关卡*************
                yield return StartCoroutine(UpdateLevel("UpdateLevel.assetbundle"));
                yield return StartCoroutine(UpdateLevel("UpdateLevelTree.assetbundle"));
            }
        }
		else {
			// Only logs and detaches the sync handlers; the version check is not retried.
			OnRequestFailed(this, EventArgs.Empty);
		}
    }

    private void OnCheckVersionRequestFailed(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnCheckVersionRequestSuccess;
        MySocket.main.SocketFailed -= OnCheckVersionRequestFailed;
        Debug.LogError("检查版本失败");
        OnRequestFailed(this, EventArgs.Empty);
    }
    IEnumerator StartSync()
    {
        while (MySocket.main == null)
        {
            yield return 0;
        }
        // Recorded here, so the time logged in PrepareToStart counts from the start of the sync.
        startTime = DateTime.Now;
        Debug.LogError("检查版本成功 开始同步用户数据");
        SpineSDKUserMgr.main.RequestSuccess += OnRequestSuccess;
        SpineSDKUserMgr.main.RequestFailed += OnRequestFailed;
        SpineSDKUserMgr.main.SynUserData();
    }

    IEnumerator LoadScene()                                        //异步获取进度
    {
        operation = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);
        // With activation held, Unity stops reporting progress at 0.9, which is why the loop ends
        // there instead of at 1.
        operation.allowSceneActivation = false;
        int displayProgress = 0;
        int toProgress = 0;

        while (operation.progress < 0.9f)
        {
            toProgress = (int)(operation.progress * 100);
            // The slider moves one percent per frame toward the real progress; at progress 0.45 it
            // climbs step by step up to 45.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                slider.value = displayProgress / 100f;
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame();
        }
        // From 0.9 the bar is filled up to 100 in the same way before the start button is shown.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            slider.value = displayProgress / 100f;
            yield return new WaitForEndOfFrame();
        }

        startButton.gameObject.SetActive(true);
        slider.gameObject.SetActive(false);

    }

    //进行变化     然后加载新场景         最后卸载旧场景
    IEnumerator PrepareToStart()
    {
        yield return 0;
        DateTime reqEndTime = DateTime.Now;
        // The difference of the two converted times is divided by 1000 and only logged.
        float passedTime = (PopUtils.ConvertDateTimeLong(reqEndTime) - PopUtils.ConvertDateTimeLong(startTime)) / 1000.0f;
        Debug.Log("time2!!!! " + passedTime);
        // Releases the scene held back in LoadScene; isDone turns true once it has activated.
        operation.allowSceneActivation = true;
        while (!operation.isDone)
        {
            yield return 0;
        }
        Scene gameScene = SceneManager.GetSceneByName("Game");
        // Makes Game the active scene before the level or house is loaded and before the splash
        // scene is unloaded.
        SceneManager.SetActiveScene(gameScene);
        // GetInt returns 0 when the key was never set, so a fresh install takes the first-level
        // path.
        if (PlayerPrefs.GetInt("FirstPass") == 0)
            FirstPass();
        else
            HouseManager.main.LoadHouse("CommonHouse");

        if (SpineSDKUserMgr.main.isLoggedin)
        {
            SpineSDK.main.SDKLanuchAnnoucement();
        }

        SceneManager.UnloadSceneAsync("SplashScene");
    }

    public void GotoGameScene()
    {
        Debug.LogError("游戏开始了‘");
        // Skips entry when the loaded level name is already Game.
        if (Application.loadedLevelName != "Game")
        {

            StartCoroutine(PrepareToStart());
        }
    }

    public void StartGame()
    {
        // A successful login enters the game only in debug mode; otherwise this callback just
        // logs.
        SDKCenter.Instance.SDKLogin(false, "1", () =>
        {
            Debug.LogError("登录成功");
            if (SDKCenter.Instance.isDebug)
            {
				GotoGameScene();
            }
        },()=> 
        {
            Debug.LogError("登录失败");
        });
    }

    public void StartGameLoginTypeOne()
    {
        SDKCenter.Instance.SDKLogin(true, YSDK.LoginType.QQ.ToString(), () =>
        {
            Debug.LogError("YSDK登录成功  开始获取用户信息");
            // In debug mode, fixed user and payment data are passed to SDKCenter as JSON, as a
            // login result would be, before entering the game.
            if (SDKCenter.Instance.isDebug)
            {
                YSDK.YSDKMidasInfo info = new YSDK.YSDKMidasInfo();
                info.accessToken = "1";
                info.payToken = "2";
                info.openId = "48941";
                info.pf = "4";
                info.pfKey = "5";
                info.plafrom = YSDK.LoginType.QQ.ToString();
                SDKCenter.Instance.SDKGetUserReslut(JsonUtility.ToJson(info));
                SnsUserData userInfo = new SnsUserData();
                userInfo.id = "8563886996";
                userInfo.name = "新的名字";
                userInfo.playerImageUrl = "https://timgsa.baidu.com/timg?image&quality=80&size=b9999_10000&sec=1506020927&di=f4386578a1e3484565fe5458d0796a82&imgtype=jpg&er=1&src=http%3A%2F%2Fimg.qq1234.org%2Fuploads%2Fallimg%2F150623%2F8_150623155530_6.jpg";
                SDKCenter.Instance.SDKSnsUserReslut(JsonUtility.ToJson(userInfo));
                GotoGameScene();
            }
        }, () => 
        {
            Debug.LogError("登录失败");
        });
    }

    public void StartGameLoginTypeTwo()
    {
        // This and the guest login only log on success and do not enter the game.
        SDKCenter.Instance.SDKLogin(true, YSDK.LoginType.WeChat.ToString(), () =>
        {
            Debug.LogError("登录微信成功");
        }, () =>
        {
            Debug.LogError("登录失败");
        });
    }

    public void StartGameLoginTypeThree()
    {
        SDKCenter.Instance.SDKLogin(true, YSDK.LoginType.Guest.ToString(), () =>
        {
            Debug.LogError("YSDK游客登录成功  开始获取用户信息");
        }, () =>
        {
            Debug.LogError("登录失败");
        });
    }

    void FirstPass()
    {
        // Loads the common house data, makes its level 1 the current profile and starts that level
        // with false, where the level button passes true.
        HouseManager.main.LoadHouseData("CommonHouse");
        Guide.LoadLevel(1);
        LevelProfile.main = HouseManager.main.GetCurrentHouse().GetLevel(1);
        FieldAssistant.main.StartLevel(false);
    }

    void OnRequestSuccess(object sender, EventArgs e)
    {
        Debug.Log("Connection success! ");
        SpineSDKUserMgr.main.RequestSuccess -= OnRequestSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnRequestFailed;
    }

    void OnRequestFailed(object sender, EventArgs e)
    {
        Debug.Log("Create user connection failed! Creating temp user!");
        SpineSDKUserMgr.main.RequestSuccess -= OnRequestSuccess;
        SpineSDKUserMgr.main.RequestFailed -= OnRequestFailed;
    }

    IEnumerator loadAssetbundleToLocal(String url, string name)
    {
        Debug.Log("load Zip To Local : " + url + name);
        // The URL and name are joined directly, so the URL has to end with a separator.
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
            byte[] bs = w.bytes;
            int length = bs.Length;

            // Writes the whole downloaded byte array into the persistent data folder under the
            // same name.
            CreateModelFile(Application.persistentDataPath + "/" + "", name, bs, length);
        }
    }

    void CreateModelFile(string path, string name, byte[] info, int length)
    {
        Stream sw;
        // An existing file is deleted and created anew, so the new bytes replace it completely.
        FileInfo t = new FileInfo(path + name);
        if (!t.Exists)
        {
            sw = t.Create();
        }
        else
        {
            t.Delete();
            sw = t.Create();
        }
        sw.Write(info, 0, length);
        sw.Close();
        sw.Dispose();
    }

    void DeleteFile(string path, string name)
    {
        FileInfo t = new FileInfo(path + name);
        // A missing file is not an error; the call just returns.
        if (!t.Exists)
        {
            return;
        }
        else
        {
            t.Delete();
        }
    }

    IEnumerator UpdateLevel(string name)
    {
        // Bundles are read back through a file URL from the same folder they were saved to.
        string spath = "file:///" + Application.persistentDataPath + "/";
        spath += name;
        Debug.Log(spath);
        WWW www = new WWW(spath);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            Debug.Log("re connect");
            yield break;
        }
        AssetBundle resources = www.assetBundle;
        GameObject source = resources.mainAsset as GameObject;

        // Only the exact level bundle name fills allLevel; any other name fills allTree.
        if (name.Equals("UpdateLevel.assetbundle"))
        {
            UpdateLevel(ref LoadLevelData.allLevel,source);
        }
        else
        {
            UpdateLevel(ref LoadLevelData.allTree, source);
        }
        // The levels are read, so the bundle and its download are let go.
        resources.Unload(false);
        www.Dispose();
    }

    private void UpdateLevel(ref Dictionary<int, LevelProfile> all, GameObject ga)
    {
        // The dictionary is emptied first, so a null source leaves it empty.
        all.Clear();
        if (ga != null)
        {
            // Passing true also collects Level components on inactive children.
            Level[] levels = ga.transform.GetComponentsInChildren<Level>(true);
            foreach (Level level in levels)
            {
                int id = level.profile.levelReplace;
                // Entries are keyed by levelReplace, and when two levels share one, the level
                // found later replaces the earlier one.
                if (all.ContainsKey(id))
                {
                    all[id] = level.profile;
                }
                else
                {
                    all.Add(level.profile.levelReplace, level.profile);
                }
            }
        }
    }
}
