/*
 * Shows a reward dialog for two integer strings, price and fakePrice, which Init stores. Init lays
 * out the two rows by which amounts are zero and closes the dialog when both are zero. On confirm,
 * a non-video reward is posted to ad/packet and ad/fpacket and the returned remaining totals are
 * stored; a video reward is added to local totals instead. Either way, the optional callback runs,
 * two fly-and-count effects play and the dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReceiveCompleteUI : MonoBehaviour
{
    public Image imgTitle;
    public GameObject objReceiveInfo;
    public Text textReceiveNum;
    public Button sureBtn;
    public GameObject goldBullionObj;
    public Text goldBullionText;
    public Image content;
    public Image fg;
    private string price;
    private string fakePrice;

    public GameObject dlg;

    private bool isWatchVideo;
    
    private System.Action<string> _action;
    
    // Start is called before the first frame update
    void Start()
    {
        sureBtn.onClick.AddListener(OnClickSureBtn);
    }

    private void OnEnable()
    {
        // The confirm button stays locked until the delayed call, MovePos(false) or a kwad-flow
        // timer unlocks it.
        sureBtn.interactable = false;
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);
        // When an interstitial is ready, it is shown and the flow ad, the unlock and the reload
        // below are skipped. The button then unlocks only through MovePos(false) or a kwad-flow
        // event.
        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            GameCtrl.GetInstance().CheckShowInsterAD("receive", null);
            return;
        }
        Debug.Log("ReceiveCompleteUI  OnEnable  ShowFlowAd");
        LeanTween.delayedCall(1f, () =>
        {
            MySentManager.GetInstance().ShowFlowAd(100);
            sureBtn.interactable = true;
        });
        AdController.GetInstance().interAd.LoadInterAd();
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener("--kwad-flow--", KwadFlow);
    }

    private void KwadFlow(object obj)
    {
        sureBtn.interactable = false;
        LeanTween.delayedCall(2, () =>
        {
            sureBtn.interactable = true;
        });
    }

    private void OnClickSureBtn()
    {
        // price and fakePrice must be integer strings, because every branch below parses them with
        // int.Parse.
        if (!isWatchVideo) {
            // Both requests run without waiting, so the dialog closes before their callbacks
            // update the stored totals.
            RequestUtils.AdPacket("ad/packet", int.Parse(price), res =>
            {
                Debug.Log("添加红包成功!");
                GameManager.GetInstance().GetGameData().data.total_packet = res["remain_packet"].ToInt();
            }, (errcode, err) =>
            {
                GameCtrl.GetInstance().OpenToastUI(err,"");
            });

            RequestUtils.AdFPacket("ad/fpacket", int.Parse(fakePrice), res =>
            {
                Debug.Log("添加假红包成功!");
                GameManager.GetInstance().GetGameData().data.fake_packet = res["remain_fake_packet"].ToInt();
            },  (errcode, err) =>
            {
                GameCtrl.GetInstance().OpenToastUI(err,"");
            });
            } else {
                GameManager.GetInstance().GetGameData().data.total_packet += int.Parse(price);
                GameManager.GetInstance().GetGameData().data.fake_packet += int.Parse(fakePrice);
            }

        if (_action != null)
        {
            _action.Invoke(null);
        }

        // The true variant animates the fakePrice amount, and the false variant animates the price
        // amount.
        EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, true, () => {
            GameManager.GetInstance().PlayCoinNumTextJumpAnimation(int.Parse(fakePrice), true, () => {
            });
            EffectsManager.GetInstance().PlayAddCoinTextEffect(int.Parse(fakePrice), true, null);
        });
        EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, false, () => {
            GameManager.GetInstance().PlayCoinNumTextJumpAnimation(int.Parse(price), false, () => {
            });
            EffectsManager.GetInstance().PlayAddCoinTextEffect(int.Parse(price), false, null);
        });

        GameCtrl.GetInstance().CloseReceiveUI();
        // An interstitial follows only for video rewards.
        if (isWatchVideo)
        {
            GameManager.GetInstance().ShowInterAdByShowMainCount();
        }
    }

    /// <param name="jo">红包</param>
    /// <param name="fake">金条</param>
    /// <param name="isVideo">opt</param>
    /// <param name="action">opt</param>
    /// <param name="isSpecial">是否是特殊</param>
    public void Init(string jo, string fake, bool isVideo, System.Action<string> action,bool isSpecial)
    {
        Debug.Log("初始化Receive");
        // Amounts are stored before SpecialSet runs, because SpecialSet reads price and fakePrice.
        isWatchVideo = isVideo;
        price = jo;
        _action = action;
        fakePrice = fake;
        SpecialSet(isSpecial);
        MovePos(false);
        // Each row is shown by the amount SpecialSet put in it: in special mode jo is in the gold
        // row and fake in the receive row; otherwise jo is in the receive row.
        RedAndGoldSetPos(isSpecial ? int.Parse(jo) : int.Parse(fake), isSpecial ? int.Parse(fake) : int.Parse(jo));
    }

    /// <summary>
    /// True sets the dialog half a screen below its anchor; false raises it to a quarter screen
    /// plus 100 and unlocks the button. On a 1920-pixel screen that is -960 versus -580.
    /// </summary>
    public void MovePos(bool isOpen)
    {
        Debug.Log("Screen.height "+Screen.height);
        if (isOpen)
        {
            dlg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 2f);
        }
        else
        {
            sureBtn.interactable = true;
            dlg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 4f - 100);
        }
    }

    private void SpecialSet(bool isSpecial)
    {
        // In special mode the gold row shows price and the receive row shows fakePrice. Otherwise
        // only the receive row, showing price, is kept.
        if (isSpecial)
        {
            goldBullionObj.SetActive(true);
            goldBullionText.text = "x "+price;
            textReceiveNum.text ="x "+ fakePrice;
        }
        else
        {
            goldBullionObj.SetActive(false);
            textReceiveNum.text = "x " +price;
        }
    }

    //通过参数的差值判断展示的图片
    private void RedAndGoldSetPos(int gold,int red)
    {
        // With both amounts nonzero, the rows stack at y -195 and y -343, and a single row is
        // centred at -265. For example, Init("0", "5", ..., true) gives gold 0 and red 5, so only
        // the receive row shows, reading "x 5".
        if (gold != 0 && red != 0)
        {
            objReceiveInfo.SetActive(true);
            goldBullionObj.SetActive(true);
            objReceiveInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(253, -195);
            goldBullionObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(253, -343);
            return;
        }
        if (gold == 0 && red != 0)
        {
            objReceiveInfo.SetActive(true);
            goldBullionObj.SetActive(false);
            objReceiveInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2(253, -265);
            return;
        }
        if (gold != 0 && red == 0)
        {
            objReceiveInfo.SetActive(false);
            goldBullionObj.SetActive(true);
            goldBullionObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(253, -265);
            return;
        }
        // Both amounts are zero, so the dialog closes.
        GameCtrl.GetInstance().CloseReceiveUI();
    }
}
