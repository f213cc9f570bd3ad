/*
 * Shows a red-packet offer whose type is InitData's 1-based index. Type 6 claims directly through
 * a user/init request. Other types play a rewarded video tagged with a pos string, and on success
 * open the receive dialog with the reward and fake_packet amounts. For types other than 6, the
 * give-up button appears 1.8 s after setup; it runs the optional callback, closes the panel and
 * may show an interstitial. Closing through any path resets the windfall timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RedPacketUI : MonoBehaviour
{
    public Button giveupBtn;
    public Button getBtn;
    public Sprite [] titleSpriteArr;
    public Sprite [] raidersSpriteArr;
    public Sprite [] GetSpriteArr;
    public Image titleImg;
    public Image methodImage;
    private int _index;
    private System.Action _action;
    private int openRedPacketUICount;
    // Start is called before the first frame update
    void Start()
    {
        giveupBtn.onClick.AddListener(OnClickGiveUpBtn);
        getBtn.onClick.AddListener(OnClickGetBtn);
    }

    private void OnEnable()
    {
        // The get button ignores taps for 0.6 s after enabling.
        getBtn.GetComponent<Image>().raycastTarget = false;
        GameCtrl.GetInstance().CheckShowInsterAD("red_packet",()=> { MySentManager.GetInstance().ShowFlowAd(0); });
        methodImage.gameObject.SetActive(false);
        LeanTween.delayedCall(0.6f, res =>
        {
             getBtn.GetComponent<Image>().raycastTarget = true;
        });
        // Hidden on every enable; InitData re-shows it later for types other than 6.
        giveupBtn.gameObject.SetActive(false);
    }

    private void OnClickGetBtn()
    {
        if (_index == 6)
        {
            // Sends the loaded rewarded ad's adsource_price when rewardAd and its status exist,
            // and 0 otherwise. The response's remaining totals are then shown in special mode.
            RequestUtils.UserInit("user/init", AdController.GetInstance().rewardAd != null && AdController.GetInstance().rewardAd.checkAdStatus() != null ? (int)AdController.GetInstance().rewardAd.checkAdStatus().adsource_price : 0, res =>
            {
                GameCtrl.GetInstance().OpenReceiveUI(res["remain_packet"].ToString(), res["remain_fake_packet"].ToString(), true, null, true);
                GameCtrl.GetInstance().CloseRedPacketUI();
                GameManager.GetInstance().SetWindFallTimeInterval(null);
            }, (errCode, err) =>
            {
                Debug.Log("初始化失败");
                GameCtrl.GetInstance().OpenToastUI(err);
            });
           
        }
        else
        {
            JSONObject jo = new JSONObject();
            // Type 4, or any other unlisted index, sends no pos field.
            if (_index == 1)
            {
                jo.AddField("pos", "login");
            }
            else if (_index == 2)
            {
                jo.AddField("pos", "windfall");
            }
            else if (_index == 3)
            {
                jo.AddField("pos", "bubble");
            }
            else if (_index == 5)
            {
                jo.AddField("pos", "pass");
            }
            MySentManager.GetInstance().ADVideo(jo, VideoRedPacketSuccess, () => {
            });
        }
    }
    /// <param name="index">红包类型</param>
    /// <param name="action">能量恢复回调</param>
    public void InitData(int index,System.Action action)
    {
        _action = action;
        _index = index;
        // index is 1-based, so an index below 1 is out of range for titleSpriteArr.
        titleImg.sprite = titleSpriteArr[index - 1];
        giveupBtn.gameObject.SetActive(false);
        if (index == 6)
        {
            getBtn.GetComponent<Image>().sprite = GetSpriteArr[0];
        }
        else
        {
            getBtn.GetComponent<Image>().sprite = GetSpriteArr[1];
        }
        if (_index != 6)
        {
            LeanTween.delayedCall(1.8f, (res) =>
            {
                giveupBtn.gameObject.SetActive(true);
            });
        }
    }

    private void VideoRedPacketSuccess(JSONObject json)
    {
        print("_index" + _index);
        // Type 1 marks the login reward as taken and saves it as 1 under is_get_login_reward. Type
        // 3 runs the callback.
        if (_index == 1)
        {
            GameManager.GetInstance().GetGameData().data.is_get_login_reward = true;
            SharedPreUtils.GetInstance().putInt("is_get_login_reward",
                Convert.ToInt32(GameManager.GetInstance().GetGameData().data.is_get_login_reward));
            print("_index" + _index + "  " +
                  Convert.ToInt32(GameManager.GetInstance().GetGameData().data.is_get_login_reward));
        }
        else if (_index == 3)
        {
            if (_action != null)
            {
                _action.Invoke();
            }
        }
        
        GameCtrl.GetInstance().OpenReceiveUI(json["reward"].ToString(), json["fake_packet"].ToString(), true, null, true);
        GameCtrl.GetInstance().CloseRedPacketUI();
        GameManager.GetInstance().SetWindFallTimeInterval(null);
    }

    private void OnClickGiveUpBtn()
    {
        //获得能量
        if (_action != null)
        {
            _action.Invoke();
        }
        GameCtrl.GetInstance().CloseRedPacketUI();
        GameManager.GetInstance().SetWindFallTimeInterval(null);
        GameManager.GetInstance().ShowInterAdByShowMainCount();
        MySentManager.GetInstance().HideFlowAd("");
    }
}
