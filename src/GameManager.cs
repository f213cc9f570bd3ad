/*
 * Runs startup and each round of a tile-matching board. Awake wires the singletons, event
 * listeners and the background grid, then either registers a user, when the stored token reads
 * "0", or waits for a WeChat login event. The login chain runs bind, login and config requests in
 * turn, and each callback fills the shared GameData and stored preferences before it makes the
 * next call. The config callback closes the loading bar, which then starts a round. A round spends
 * one energy and emits START_GAME, whose listener refills StarList with randomly colored prefabs.
 * StarList, score, lv and energy are shared with other components through the static instance, and
 * red packet popups run on a restartable Invoke timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    static GameManager instance;

    /// <summary>
    /// Read once in Awake to size StarList, so both values must be set before Awake; changing them
    /// later leaves the array at its old size.
    /// </summary>
    public int MAX_ROW;
    public int MAX_COL;
    /// <summary>
    /// 游戏布局父节点
    /// </summary>
    public Transform starGrid;

    public Transform bg;

    /// <summary>
    /// Indexed [row, col]. CreateStarBG fills each cell with a background Star, and CreateStarList
    /// later overwrites the same cells with colored Stars, so once a round starts this array holds
    /// only the colored ones.
    /// </summary>
    public Star[,] StarList;

    /// <summary>
    /// 红色方块预制体
    /// </summary>
    public GameObject redStarPrefab;

    /// <summary>
    /// 蓝色方块预制体
    /// </summary>
    public GameObject blueStarPrefab;
    /// <summary>
    /// 黄色方块预制体
    /// </summary>
    public GameObject yellowStarPrefab;
    /// <summary>
    /// 紫色方块预制体
    /// </summary>
    public GameObject purpleStarPrefab;
    /// <summary>
    /// 绿色方块预制体
    /// </summary>
    public GameObject greenStarPrefab;

    public GameObject starBg;

    public GameObject guideHand;

    private MySentManager SentManager;

    /// <summary>
    /// Set from Constant.IsApprove on login. When true, StartGame reads the level from local
    /// storage and the red packet timer is never scheduled.
    /// </summary>
    [HideInInspector]
    public bool isApprove = false;

    [HideInInspector]
    public int score = 0;
    [HideInInspector]
    public int lv;
    [HideInInspector]
    public int energy;

    /// <summary>
    /// Counts calls to ShowInterAdByShowMainCount; an interstitial check runs on each even count.
    /// </summary>
    [HideInInspector]
    public int main_show_count = 0;

    /// <summary>
    /// 关闭广告按钮
    /// </summary>
    public Button flowCloseBtn;

    private GameData gameData;

    public GameObject hand;

    public GameData GetGameData()
    {
        return this.gameData;
    }

    public static GameManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Order matters here: instance is assigned first so that the managers and GameCtrl set up
    /// below can reach this object through GetInstance, and GameData exists before any request
    /// callback tries to fill it.
    /// </summary>
    void Awake()
    {
        instance = this;
        StarList = new Star[MAX_ROW, MAX_COL];
        isApprove = false;

        gameData = new GameData();

        CashDataManager.GetInstance();

        AdController.GetInstance();

        // Needs an active scene object named MySentManager, because Find and GetComponent are used
        // without a null check.
        SentManager = GameObject.Find("MySentManager").GetComponent<MySentManager>();
        SentManager.Init();

        transform.GetComponent<GameCtrl>().Init();

        if (isApprove)
        {
            energy = SharedPreUtils.GetInstance().getInt("cur_energy", 10);
        }

        // The sent manager's debug flag turns Unity logging on or off globally for the rest of the
        // session.
        bool isDebug = SentManager.IsDebug();
        if (isDebug)
        {
            Debug.unityLogger.logEnabled = true;
        }
        else
        {
            Debug.unityLogger.logEnabled = false;
        }

        // A stored token of "0" starts registration. Any other value skips straight to the WeChat
        // loading UI and waits for WX_LOGIN_SUCCESS.
        if (SharedPreUtils.GetInstance().getstring("token") == "0")
        {
            RequestUtils.UserRegister("user/register", RegisterSuccess, (int code, string error) =>
            {
                GameCtrl.GetInstance().OpenToastUI(error);
            });
        }
        else
        {
            GameCtrl.GetInstance().OpenWXLoadingUI();
        }

        // This is the second step of login. The event payload's code goes to the bind endpoint,
        // and WxBindSuccess continues the chain. The bound flag is saved before the request
        // returns.
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, (object p) =>
        {
            Debug.Log("WX_LOGIN_SUCCESS");
            JSONObject json = p as JSONObject;
            SharedPreUtils.GetInstance().putInt("isbindwx", 1);
            if (GameCtrl.GetInstance().wXLoadingUI.gameObject.activeSelf)
            {
                GameCtrl.GetInstance().CloseWXLoadingUI();
            }
            RequestUtils.UserWxBind("user/wxbind", json["code"].str, WxBindSuccess, (int code, string error) =>
            {
                GameCtrl.GetInstance().OpenToastUI(error);
            });
        });

        // The START_GAME listener ignores its payload; star colors come from lv as it stands when
        // CreateStarList runs.
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);
        EventBus.GetInstance().AddListener(EventDef.START_GAME, (object p) => CreateStarList());
        EventBus.GetInstance().AddListener("--reset-redpacket-time--", SetWindFallTimeInterval);
        // NumTextJumpAnimation emits this on completion, so both texts end on the stored totals as
        // whole numbers.
        EventBus.GetInstance().AddListener("--refresh-money-count--", (object p) =>
        {
            redMoneyText.text = gameData.data.fake_packet.ToString();
            goldMoneyText.text = gameData.data.total_packet.ToString();
        });

        // Fills the loading bar from 0 to 1 over five seconds while the requests are in flight.
        // CloseLoading cancels this tween and finishes the bar from whatever value it had reached.
        LeanTween.value(GameCtrl.GetInstance().loadingUI, 0f, 1f, 5f).setOnStart(delegate ()
        {
            GameCtrl.GetInstance().GetLoadingVersionText();
        }).setOnUpdate(delegate (float val)
        {
            GameCtrl.GetInstance().SetLoadingProgress(val);
        });

        this.AddBtnListener();

        // The background grid is built only here, once per Awake, while colored stars are rebuilt
        // on each START_GAME.
        this.CreateStarBG();
    }
    /// <summary>
    /// kwad广告
    /// </summary>
    private void KwadFlow(object obj)
    {
        flowCloseBtn.gameObject.SetActive(false);

        // Calling KwadFlow again within two seconds adds a second delayed call instead of
        // restarting the first one.
        LeanTween.delayedCall(flowCloseBtn.gameObject, 2f, () =>
        {
            flowCloseBtn.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Stores the new token with its JSON quotes stripped, so "abc" becomes abc, then shows the
    /// WeChat loading UI and waits for the login event.
    /// </summary>
    private void RegisterSuccess(JSONObject obj)
    {
        gameData.token = obj["token"].ToString().Replace("\"", "");
        GameCtrl.GetInstance().OpenWXLoadingUI();

        MySentManager.GetInstance().SNCCRegister();
    }

    /// <summary>
    /// A player record cached locally wins over the bind response; the response is saved and used
    /// only when no record is cached. The resulting token is persisted, so the next launch skips
    /// registration, and then login is requested.
    /// </summary>
    public void WxBindSuccess(JSONObject obj)
    {
        if (SharedPreUtils.GetInstance().getstring("cur_player_info") != "0")
        {
            gameData.playerInfo = JsonUtility.FromJson<GameData.PlayerInfo>(new JSONObject(SharedPreUtils.GetInstance().getstring("cur_player_info")).ToString());
        }
        else
        {
            SharedPreUtils.GetInstance().putstring("cur_player_info", obj.ToString());
            gameData.playerInfo = JsonUtility.FromJson<GameData.PlayerInfo>(obj.ToString());
        }
        EventBus.GetInstance().Emit("--refresh-head-icon--", null);
        gameData.token = gameData.playerInfo.token;

        SharedPreUtils.GetInstance().putstring("token", gameData.token);

        RequestUtils.UserLogin("user/login", LoginSuccess, (int code, string error) =>
        {
            GameCtrl.GetInstance().OpenToastUI(error);
        });

        MySentManager.GetInstance().SNCCSetUserId(gameData.token);
    }

    /// <summary>
    /// Each text field is read as its JSON text with the quotes removed. A missing or blank value
    /// falls back to a fixed default string, and create_time falls back to the current timestamp.
    /// </summary>
    private void LoginSuccess(JSONObject obj)
    {
        if (obj.HasField("group") && !Constant.IsNullStr(obj["group"].ToString().Replace("\"", "")))
        {
            gameData.playerInfo.group = obj["group"].ToString().Replace("\"", "");
        }
        else
        {
            gameData.playerInfo.group = "common_xxxxx";
        }
        if (obj.HasField("aid") && !Constant.IsNullStr(obj["aid"].ToString().Replace("\"", "")))
        {
            gameData.playerInfo.aid = obj["aid"].ToString().Replace("\"", "");
        }
        else
        {
            gameData.playerInfo.aid = "common_xxxxx";
        }
        if (obj.HasField("create_time") && !Constant.IsNullStr(obj["create_time"].ToString().Replace("\"", "")))
        {
            gameData.playerInfo.create_time = obj["create_time"].ToString().Replace("\"", "");
        }
        else
        {
            gameData.playerInfo.create_time = Constant.GetTimeStamp().ToString();
        }
        // A JSON true and the string "true" both become the text true once quotes are stripped, so
        // either one sets the flag; any other value, such as "1", clears it.
        if (obj.HasField("promotion") && !Constant.IsNullStr(obj["promotion"].ToString().Replace("\"", "")) && obj["promotion"].ToString().Replace("\"", "") == "true")
        {
            gameData.playerInfo.promotion = true;
        }
        else
        {
            gameData.playerInfo.promotion = false;
        }
        if (obj.HasField("wechat_binded") && !Constant.IsNullStr(obj["wechat_binded"].ToString().Replace("\"", "")) && obj["wechat_binded"].ToString().Replace("\"", "") == "true")
        {
            gameData.playerInfo.wechat_binded = true;
        }
        else
        {
            gameData.playerInfo.wechat_binded = false;
        }

        // game_data itself is read without a presence check. Inside it, a missing key leaves the
        // current value as it is, except lv, which falls back to level 1.
        if (obj["game_data"].HasField("draw"))
        {
            gameData.data.withDraw = obj["game_data"]["draw"].ToInt();
        }

        if (obj["game_data"].HasField("firstEcpm"))
        {
            gameData.data.firstEcpm = obj["game_data"]["firstEcpm"].ToInt();
        }
        if (obj["game_data"].HasField("energy"))
        {
            energy = obj["game_data"]["energy"].ToInt();
        }
        if (obj["game_data"].HasField("is_complete_guide"))
        {
            // Any nonzero number counts as complete. For example, 0 gives false, and the first
            // help step is shown below.
            gameData.data.is_complete_guide = Convert.ToBoolean(obj["game_data"]["is_complete_guide"].ToInt());
        }
        if (obj["game_data"].HasField("lv"))
        {
            lv = obj["game_data"]["lv"].ToInt();
        }
        else
        {
            lv = 1;
        }

        if (!gameData.data.is_complete_guide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep1);
        }

        // The reward counts and both packet balances overwrite local values without HasField
        // checks.
        gameData.data.ad_count = obj["reward_total_count"].ToInt();
        gameData.data.cur_ad_count = obj["reward_today_count"].ToInt();
        gameData.data.total_packet = obj["remain_packet"].ToInt();   //cash
        gameData.data.fake_packet = obj["remain_fake_packet"].ToInt();  //red
        // isApprove is decided before HideRedPacket and InitData run; the reset event sent from
        // InitData schedules the red packet timer only when isApprove is false.
        isApprove = Constant.IsApprove();

        EventBus.GetInstance().Emit("--refresh-money-count--", null);
        EventBus.GetInstance().Emit("--change-approve-state--", null);
        // Clears any pending red packet timer. InitData restarts it once the config, and with it
        // windfall_interval, has loaded.
        HideRedPacket();

        // Energy sent by the server wins; InitData takes the config's energy_limit only when
        // game_data had no energy key.
        InitData(obj["game_data"].HasField("energy"));

        MySentManager.GetInstance().SNCCLogin();
    }

    private void InitData(bool isHaveEnergyField)
    {
        RequestUtils.GameGetConf("game/getConf", delegate (JSONObject res)
        {
            // The server config holds arrays as quoted strings. Removing the quote beside [ and ]
            // lets JsonUtility read them as arrays, so "[1,2]" in quotes becomes [1,2].
            this.gameData.config = JsonUtility.FromJson<GameData.Config>(res["conf"].ToString().Replace("\"[", "[").Replace("]\"", "]"));
            // These two limits always replace whatever values the server sent.
            this.gameData.config.wheel_limit = 20;
            this.gameData.config.red_max_limit = 969345;
            if (!isHaveEnergyField)
            {
                energy = this.gameData.config.energy_limit;
            }

            // finger_tap arrives as one string. Entries are split on '.', and the fields inside an
            // entry on ','. Field 0 is the reward, either a fixed number or a min-max range. Later
            // fields are state-number pairs.
            string[] fingerTaps = res["finger_tap"].ToString().Replace("\"", "").Split('.');
            for (int i = 0; i < fingerTaps.Length; i++)
            {
                ReceiveRewards item = new ReceiveRewards();
                // The int overload of Random.Range excludes its upper bound, which is why one is
                // added, so "5-8" gives 5, 6, 7 or 8.
                if (fingerTaps[i].Split(',')[0].Replace("\"", "").Contains("-"))
                {
                    item.rewards = UnityEngine.Random.Range(int.Parse(fingerTaps[i].Split(',')[0].Replace("\"", "").Split('-')[0]), int.Parse(fingerTaps[i].Split(',')[0].Replace("\"", "").Split('-')[1]) + 1);
                }
                else
                {
                    item.rewards = int.Parse(fingerTaps[i].Split(',')[0]);
                }
                // With three or more fields, the numbers after '-' in fields 1 and 2 go to
                // Constant.GetIndex. The field at the returned index plus one then supplies the
                // state, taken from before its '-'. Fields after field 2 are never read.
                if (fingerTaps[i].Split(',').Length > 2)
                {
                    List<int> list = new List<int>();
                    list.Add(int.Parse(fingerTaps[i].Split(',')[1].Replace("\"", "").Split('-')[1]));
                    list.Add(int.Parse(fingerTaps[i].Split(',')[2].Replace("\"", "").Split('-')[1]));
                    int index = Constant.GetIndex(list);
                    item.acc_tips_state = int.Parse(fingerTaps[i].Split(',')[index + 1].Replace("\"", "").Split('-')[0]);
                }
                else
                {
                    // With two fields, the state is set only if a roll of 0 to 99 is at most the
                    // number after '-'. For example, "10,2-30" sets state 2 on 31 of 100 rolls and
                    // otherwise leaves the default.
                    if (UnityEngine.Random.Range(0, 100) <= int.Parse(fingerTaps[i].Split(',')[1].Replace("\"", "").Split('-')[1]))
                    {
                        item.acc_tips_state = int.Parse(fingerTaps[i].Split(',')[1].Replace("\"", "").Split('-')[0]);
                    }
                }
                // Entries are appended, so each call adds to the list instead of replacing it.
                this.gameData.finger_tap.Add(item);
            }

            // wheel_term holds comma-separated down-up pairs; "1-5,6-10" yields two ranges, 1 to 5
            // and 6 to 10.
            string[] wheelTerms = res["wheel_term"].ToString().Replace("\"", "").Split(',');
            for (int i = 0; i < wheelTerms.Length; i++)
            {
                GameData.Wheel item = new GameData.Wheel();
                item.downValue = int.Parse(wheelTerms[i].Split('-')[0]);
                item.upValue = int.Parse(wheelTerms[i].Split('-')[1]);
                this.gameData.wheel_term.Add(item);
            }

            // CheckVersionUpdate needs this URL to be non-empty before it can force an update.
            CoerceUpdate.DownLoadApkUrl = res["ver_url"].ToString().Replace("\"", "");
            // StartGame runs only when the closing tween completes. The ad settings and the events
            // below run at once, before that happens.
            this.CloseLoading();

            ADManager.GetInstance().SetAdSetting();
            // Reaches SetWindFallTimeInterval now that windfall_interval has been loaded.
            EventBus.GetInstance().Emit("--reset-redpacket-time--", null);
            EventBus.GetInstance().Emit("--refresh-energy--", null);
        }, (int errcode, string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    /// <summary>
    /// Reads config and finger_tap from Resources instead of the server. Here finger_tap is a JSON
    /// array of arrays, so fields are indexed directly rather than split from text, with the same
    /// reward and state rules. It then closes the loading bar and stores the login time.
    /// </summary>
    private void EditorInitData()
    {
        JSONObject config = new JSONObject(Resources.Load<TextAsset>("Data/config").ToString().Replace("\"[", "[").Replace("]\"", "]"));

        gameData.config = JsonUtility.FromJson<GameData.Config>(config.ToString());

        JSONObject fingerTap = new JSONObject(Resources.Load<TextAsset>("Data/finger_tap").ToString().Replace("\"[", "[").Replace("]\"", "]"));
        for (int i = 0; i < fingerTap["finger_tap"].Count; i++)
        {
            ReceiveRewards item = new ReceiveRewards();
            if (fingerTap["finger_tap"][i][0].ToString().Replace("\"", "").Contains("-"))
            {
                item.rewards = UnityEngine.Random.Range(int.Parse(fingerTap["finger_tap"][i][0].ToString().Replace("\"", "").Split('-')[0]), int.Parse(fingerTap["finger_tap"][i][0].ToString().Replace("\"", "").Split('-')[1]) + 1);
            }
            else
            {
                item.rewards = fingerTap["finger_tap"][i][0].ToInt();
            }
            if (fingerTap["finger_tap"][i].list.Count > 2)
            {
                List<int> list = new List<int>();
                list.Add(int.Parse(fingerTap["finger_tap"][i][1].ToString().Replace("\"", "").Split('-')[1]));
                list.Add(int.Parse(fingerTap["finger_tap"][i][2].ToString().Replace("\"", "").Split('-')[1]));
                int index = Constant.GetIndex(list);
                item.acc_tips_state = int.Parse(fingerTap["finger_tap"][i][index + 1].ToString().Replace("\"", "").Split('-')[0]);
            }
            else
            {
                if (UnityEngine.Random.Range(0, 100) <= int.Parse(fingerTap["finger_tap"][i][1].ToString().Replace("\"", "").Split('-')[1]))
                {
                    item.acc_tips_state = int.Parse(fingerTap["finger_tap"][i][1].ToString().Replace("\"", "").Split('-')[0]);
                }
            }
            gameData.finger_tap.Add(item);
        }

        CloseLoading();
        SharedPreUtils.GetInstance().putstring("last_login_time", Constant.GetTimeStamp().ToString());
    }

    /// <summary>
    /// Reached from InitData's success path; if the config request fails, only a toast is shown and
    /// no round starts.
    /// </summary>
    public void CloseLoading()
    {
        // Tweens from the current bar value to full over 1 second. On completion the loading
        // screen closes and the round starts. The fake loading tween stops here.
        LeanTween.cancel(GameCtrl.GetInstance().loadingUI);
        LeanTween.value(GameCtrl.GetInstance().loadingUI, GameCtrl.GetInstance().GetLoadingProgress(), 1, 1f).setOnUpdate(delegate (float val)
        {
            GameCtrl.GetInstance().SetLoadingProgress(val);
        }).setOnComplete(delegate ()
        {
            GameCtrl.GetInstance().CloseLoadingUI();
            this.StartGame();
        });
    }

    /// <summary>
    /// Spends one energy per round, while zero energy opens the pass UI instead and changes nothing
    /// else. For example, energy 5 becomes 4, which is saved locally under cur_energy and sent to
    /// the server.
    /// </summary>
    void StartGame()
    {
        if (energy == 0)
        {
            GameCtrl.GetInstance().OpenPassUI(3);
            EventBus.GetInstance().Emit("--show-contentobj--", null);
            return;
        }
        energy -= 1;
        SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);
        EventBus.GetInstance().Emit("--refresh-energy--", null);
        JSONObject newInfo = new JSONObject();
        newInfo.AddField("energy", energy);
        // Both callbacks are null, so the result of this update is never handled.
        RequestUtils.GamePatch("game/patchData", newInfo, null, null);

        // Score is reset before START_GAME, so listeners see a fresh round.
        score = 0;
        GameCtrl.instance.mainUI.SetActive(true);

        if (isApprove)
        {
            lv = SharedPreUtils.GetInstance().getInt("cur_lv", 1);
        }
        // Listeners receive lv as the payload. The one added in Awake rebuilds the star grid
        // through CreateStarList.
        EventBus.GetInstance().Emit(EventDef.START_GAME, lv);  //刷新游戏界面数据
        if (!gameData.data.is_complete_guide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep1);

            GameCtrl.GetInstance().CloseRedPacketUI();
        }
    }
    /// <summary>
    /// 按钮监听
    /// </summary>
    private void AddBtnListener()
    {
        flowCloseBtn.onClick.AddListener(OnClickFlowCloseBtn);
    }

    /// <summary>
    /// 显示关闭广告按钮
    /// </summary>
    public void ShowFlowCloseBtn(int value)
    {
        flowCloseBtn.gameObject.SetActive(true);
        // The button moves up by value from its base position, in its parent's local space.
        flowCloseBtn.transform.localPosition = new Vector3(515, -235 + value);
    }
    /// <summary>
    /// 隐藏关闭广告按钮
    /// </summary>
    public void HideFlowCloseBtn()
    {
        flowCloseBtn.gameObject.SetActive(false);
        // Cancels pending tweens on the button, including KwadFlow's delayed re-show.
        LeanTween.cancel(flowCloseBtn.gameObject);
    }

    /// <summary>
    /// 点击关闭广告按钮
    /// </summary>
    void OnClickFlowCloseBtn()
    {
        flowCloseBtn.gameObject.SetActive(false);
        AdController.GetInstance().flowAd.DestroyFlowAd();
    }

    /// <summary>
    /// Builds one starBg per cell under bg. Row and col are set before SetPos is called on each
    /// Star.
    /// </summary>
    private void CreateStarBG()
    {
        for (int i = 0; i < this.MAX_ROW; i++)
        {
            for (int j = 0; j < this.MAX_COL; j++)
            {
                GameObject platform = GameObject.Instantiate(starBg, Vector3.zero, Quaternion.identity);
                platform.transform.SetParent(bg);
                platform.transform.localScale = Vector3.one;

                var star = platform.GetComponent<Star>();
                star.row = i;
                star.col = j;
                star.SetPos();
                StarList[i, j] = star;
            }
        }
    }

    /// <summary>
    /// 创建生成星星
    /// </summary>
    public void CreateStarList()
    {
        // Objects from an earlier round are not removed here; DestoryStars removes starGrid's
        // children.
        for (int i = 0; i < this.MAX_ROW; i++)
        {
            for (int j = 0; j < this.MAX_COL; j++)
            {
                GameObject platform = GameObject.Instantiate(GetRandomPrefab(), Vector3.zero, Quaternion.identity);
                platform.transform.SetParent(starGrid);
                platform.transform.localScale = Vector3.one;

                var star = platform.GetComponent<Star>();
                star.row = i;
                star.col = j;
                star.SetPos();
                StarList[i, j] = star;
            }
        }
    }
    /// <summary>
    /// 得到玩家颜色随机生成的方块预制体
    /// 三个等级及关卡定义：最简、普通、难
    /// 1——20（最简）：三色
    /// 21~100（普通）：四色
    /// 100以后 五色
    /// </summary>
    /// <returns></returns>
    private GameObject GetRandomPrefab()
    {
        // Random.Range(0, n) yields 0 to n-1. Level 20 still uses three colors, level 50 draws
        // from red, blue, yellow and purple, and level 101 adds green.
        int value = 0;
        if (lv <= 20)
        {
            value = UnityEngine.Random.Range(0, 3);
        }
        else if (lv > 20 && lv <= 100)
        {
            value = UnityEngine.Random.Range(0, 4);
        }
        else
        {
            value = UnityEngine.Random.Range(0, 5);
        }

        GameObject prefab = redStarPrefab;
        if (value == 0)
        {
            prefab = redStarPrefab;
        }
        else if (value == 1)
        {
            prefab = blueStarPrefab;
        }
        else if (value == 2)
        {
            prefab = yellowStarPrefab;
        }
        else if (value == 3)
        {
            prefab = purpleStarPrefab;
        }
        else if (value == 4)
        {
            prefab = greenStarPrefab;
        }
        return prefab;

    }
    /// <summary>
    /// 是否有相同颜色
    /// </summary>
    /// <returns></returns>
    public bool IsHaveSameColor()
    {
        // Returns at the first star whose same-color group from StarDataManager has more than one
        // member. A grid of all-null cells returns false.
        for (int i = 0; i < this.StarList.GetLength(0); i++)
        {
            for (int j = 0; j < this.StarList.GetLength(1); j++)
            {
                if (this.StarList[i, j] != null)
                {
                    if (StarDataManager.GetInstance().getBlocksInSameColor(StarList[i, j]).Count > 1)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 还剩方块的个数
    /// </summary>
    /// <returns></returns>
    public int HaveStar()
    {
        int count = 0;
        for (int i = 0; i < this.StarList.GetLength(0); i++)
        {
            for (int j = 0; j < this.StarList.GetLength(1); j++)
            {
                if (this.StarList[i, j] != null)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public void DestoryStars()
    {
        // Started by name, so StopCoroutine("DestoryStar") can halt it.
        StartCoroutine("DestoryStar");
    }

    IEnumerator DestoryStar()
    {
        // Clears stars one at a time, with a 0.01 s wait before each, so 100 stars take about one
        // second.
        for (int i = 0; i < this.StarList.GetLength(0); i++)
        {
            for (int j = 0; j < this.StarList.GetLength(1); j++)
            {
                if (this.StarList[i, j] != null)
                {
                    yield return new WaitForSeconds(0.01f);
                    StarList[i, j].Clear();
                }
            }
        }
        // After a one-second pause, whatever is still under starGrid is destroyed. Destroy takes
        // effect at the end of the frame, so childCount stays fixed through the loop and every
        // child is reached.
        yield return new WaitForSeconds(1f);
        if (starGrid.childCount > 0)
        {
            yield return new WaitForSeconds(0.01f);
            for (int i = 0; i < starGrid.childCount; i++)
            {
                Destroy(starGrid.GetChild(i).gameObject);
            }
        }
    }


    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Runs after every Awake; GameCtrl.Init was also called in Awake on this object's GameCtrl
        // component.
        GameCtrl.GetInstance().Init();
    }

    /// <summary>
    /// Hiding shrinks the hand over 0.2 s, then cancels every tween on it, the PlayFingerAnimation
    /// loop included, and fixes its scale at zero.
    /// </summary>
    public void FingerShowOrHide(bool isShow)
    {
        if (isShow)
        {
            LeanTween.scale(hand, Vector3.one, 0.2f);
        }
        else
        {
            LeanTween.scale(hand, Vector3.zero, 0.2f);
            LeanTween.delayedCall(0.2f, () =>
            {
                // Unity's null check also fails once the hand object has been destroyed during the
                // delay.
                if (hand != null)
                {
                    LeanTween.cancel(hand);
                    hand.transform.localScale = Vector3.zero;
                }
            });
        }
    }

    /// <summary>
    /// Pulses the hand from 1 to 1.2 and back, one second each way, by restarting itself on
    /// completion, until tweens on hand are cancelled. Cancelling first stops repeated calls from
    /// stacking loops.
    /// </summary>
    private void PlayFingerAnimation()
    {
        LeanTween.cancel(hand);
        LeanTween.scale(hand, Vector3.one * 1.2f, 1f).setOnComplete(() =>
        {
            LeanTween.scale(hand, Vector3.one, 1f).setOnComplete(() =>
            {
                PlayFingerAnimation();
            });
        });
    }

    /// <summary>
    /// list is a comma-separated set of versions that must update. A match needs both a download
    /// URL from InitData and a non-empty list, and versions are compared as exact strings. For
    /// example, list "1.0.1,1.0.2" with version "1.0.2" opens the update UI.
    /// </summary>
    public void CheckVersionUpdate(string list)
    {
        bool isCoerceUpdate = false;
        if (!Constant.IsNullStr(CoerceUpdate.DownLoadApkUrl) && !Constant.IsNullStr(list))
        {
            string[] tempList = list.Split(',');
            for (int i = 0; i < tempList.Length; i++)
            {
                if (gameData.data.version == tempList[i])
                {
                    isCoerceUpdate = true;
                    break;
                }
            }
        }

        if (isCoerceUpdate)
        {
            GameCtrl.GetInstance().OpenVersionUpdateUI();
        }
    }

    /// <summary>
    /// 手指提示文本
    /// </summary>
    public Text redMoneyText;
    /// <summary>
    /// 现金提示文本
    /// </summary>
    public Text goldMoneyText;

    /// <summary>
    /// 能手动点击看视频
    /// </summary>
    [HideInInspector]
    public bool isClickVideo = false;

    /// <summary>
    /// 手指惯性延时时间——毫秒
    /// </summary>
    [HideInInspector]
    public int downTime = 0;
    public void SetDownTime(int interval)
    {
        downTime = interval;
    }
    /// <summary>
    /// Counts down once per second, starting at once. For example, SetDownTime(3) followed by
    /// StartDownTime gives 2, 1 and 0 at 0, 1 and 2 seconds, then stops.
    /// </summary>
    public void StartDownTime()
    {
        InvokeRepeating("DownTime", 0, 1f);
    }
    private void DownTime()
    {
        downTime -= 1;
        if (downTime <= 0)
        {
            CancelInvoke("DownTime");
        }
    }

    /// <summary>
    /// 打开红包间隔时间
    /// </summary>
    private int windFallTimeInterval = 0;

    /// <summary>
    /// Takes an unused object so it can also act as an EventBus listener. When not approved, it
    /// cancels any pending ShowRedPacket, so only one is ever scheduled, and then queues one
    /// windfall_interval seconds ahead.
    /// </summary>
    public void SetWindFallTimeInterval(object obj = null)
    {
        if (!isApprove)
        {
            windFallTimeInterval = GetGameData().config.windfall_interval;
            if (IsInvoking("ShowRedPacket"))
            {
                CancelInvoke("ShowRedPacket");
            }
            Invoke("ShowRedPacket", windFallTimeInterval);
        }
    }

    /// <summary>
    /// If another popup is open, the packet is skipped and the timer restarts, so it retries every
    /// interval until none of those popups is showing.
    /// </summary>
    private void ShowRedPacket()
    {
        if (isCanShow())
        {
            GameCtrl.GetInstance().OpenRedPacketUI(2, null);
        }
        else
        {
            SetWindFallTimeInterval();
        }
    }

    /// <summary>
    /// False while any of six popups is active: lucky turntable, receive complete, red packet,
    /// withdraw, accelerate tips or pass.
    /// </summary>
    private bool isCanShow()
    {
        bool isShow = true;
        if (GameCtrl.GetInstance().luckyTurntableUI.activeSelf || GameCtrl.GetInstance().receiveCompleteUI.activeSelf ||
            GameCtrl.GetInstance().redPacketUI.activeSelf || GameCtrl.GetInstance().withdrawUI.activeSelf || GameCtrl.GetInstance().accelerateTipsUI.activeSelf
            || GameCtrl.GetInstance().passUI.activeSelf)
        {
            isShow = false;
        }

        return isShow;
    }

    /// <summary>
    /// If the packet is showing, closing it starts the next interval. Otherwise only the pending
    /// timer is cancelled, and none starts again until the reset event or another call.
    /// </summary>
    public void HideRedPacket()
    {
        if (GameCtrl.GetInstance().redPacketUI.activeSelf)
        {
            GameCtrl.GetInstance().CloseRedPacketUI();
            SetWindFallTimeInterval();
        }
        else
        {
            if (IsInvoking("ShowRedPacket"))
            {
                CancelInvoke("ShowRedPacket");
            }
        }
    }

    /// <summary>
    /// The stored totals already include addNum, so the count starts at the total minus addNum. For
    /// example, fake_packet 150 with addNum 30 counts the red text from 120 to 150.
    /// </summary>
    public void PlayCoinNumTextJumpAnimation(int addNum, bool isRed = true, Action onComplete = null)
    {
        if (isRed)
        {
            NumTextJumpAnimation(redMoneyText, GetGameData().data.fake_packet - addNum, addNum, onComplete);
        }
        else
        {
            NumTextJumpAnimation(goldMoneyText, GetGameData().data.total_packet - addNum, addNum, onComplete);
        }
    }

    /// <summary>
    /// 金额过渡动画
    /// </summary>
    /// <param name="tempText">金额text对象</param>
    /// <param name="lastNum">原来数值</param>
    /// <param name="addNum">新增数值</param>
    /// <param name="onComplete">动画结束回调</param>
    public void NumTextJumpAnimation(Text tempText, decimal lastNum, decimal addNum, Action onComplete = null)
    {
        var tempNum = addNum + lastNum;
        // Bounces once per whole unit added, at least once and at most 10 times. For example,
        // adding 3 gives three 0.33 s bounces.
        int count = (int)addNum;
        // Fractions are truncated first, so 25.9 becomes 25 and is then clamped to 10.
        if (count > 10)
        {
            count = 10;
        }
        if (count < 1)
        {
            count = 1;
        }
        float duration = 1;
        string unitStr = "";
        // Both tweens below run on this object, so cancelling here stops an earlier call's count
        // and bounce.
        LeanTween.cancel(tempText.gameObject);
        // Each value is shown truncated to a whole number. On completion the refresh event sets
        // both texts from the stored totals, and then onComplete runs.
        LeanTween.value(tempText.gameObject, f =>
        {
            tempText.text = ((int)f).ToString() + unitStr;
        }, (float)lastNum, (float)tempNum, duration).setOnComplete(delegate () {
            EventBus.GetInstance().Emit("--refresh-money-count--", null);
            if (onComplete != null)
            {
                onComplete();
            }
        });
        // The bounce's rest point keeps x and z but uses local y 0, so the text ends at y 0
        // whatever its y was before.
        Vector3 tempV = tempText.transform.localPosition;
        tempV.y = 0;
        LeanTween.moveLocalY(tempText.gameObject, tempV.y + 8, duration / count).setRepeat(count).setOnComplete(delegate () {
            tempText.transform.localPosition = tempV;
        });
    }

    /// <summary>
    /// 显示插屏的条件为  在主界面开始游戏的次数
    /// </summary>
    public void ShowInterAdByShowMainCount()
    {
        // Only every second call checks for an interstitial: calls 2, 4, 6 and so on.
        main_show_count += 1;

        if (main_show_count % 2 == 0)
        {
            GameCtrl.GetInstance().CheckShowInterAd();
        }
    }
}
