/*
 * Fills the low-tier withdrawal panel from the local pay data and submits a withdrawal for the
 * option selected in PadCashLow. Unlike the high tier, it passes the "data" child of the data and
 * broadcasts the coin count and exchange rate to other views. A withdrawal is refused when the
 * top-level amount is below the option's money. It runs after a full-screen ad when an
 * interstitial is ready, and at once otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContentCashLow : MonoBehaviour
{
    public GameObject objUserInfoPad;
    public GameObject objCashPad;
    public GameObject objCashDescPad;

    public Button btnCash;
    public Text textCashDesc;

    void OnEnable()
    {
        EventBus.GetInstance().AddListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);

        JSONObject jo = CashDataManager.GetInstance().GetCashData();
        // Passes jo["data"], because Refresh reads desc, gold and exchange_rate directly from its
        // argument.
        OnLoadCashDataSuccess(jo["data"]);

        btnCash.onClick.AddListener(OnClickedCash);

        OnReLayoutSV(null);
    }

    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);
        btnCash.onClick.RemoveAllListeners();
    }

    void OnLoadCashDataSuccess(System.Object param)
    {
        StartCoroutine(Refresh((JSONObject)param));
    }


    private IEnumerator Refresh(JSONObject jo)
    {
        yield return new WaitForEndOfFrame();
        // Turns the literal backslash-n and backslash-br sequences into real line breaks.
        textCashDesc.text = jo["desc"].str.Replace("\\n", "\n").Replace("\\<br>", "\n");
        EventBus.GetInstance().Emit(EventDef.UPDATE_USER_COIN, jo["gold"].i);
        EventBus.GetInstance().Emit(EventDef.UPDATE_MONEY_EXCHANGE_RATE, jo["exchange_rate"].i);
        OnReLayoutSV(null);
    }

    private void OnReLayoutSV(System.Object param)
    {
        Debug.Log("WithdrawUI: OnReLayoutSV");
        // Rebuilds 0.1 seconds later, after the text changes have produced new sizes.
        LeanTween.delayedCall(0.1f, () =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
            transform.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        });
    }

    void OnClickedCash()
    {
        if (!MySentManager.GetInstance().IsLogin())
        {
            Debug.Log("OnClickedCash: 需要先登录.");
            MySentManager.GetInstance().LoginWX();
            return;
        }
        
        var cashItemInfo = this.objCashPad.GetComponent<PadCashLow>().GetSelectedCashItemInfo();
        // For example, an amount of 0.5 with an option of 1.0 shows the "not enough red packets"
        // message and stops.
        if (CashDataManager.GetInstance().GetCashData()["amount"].f < cashItemInfo.money)
        {
            GameCtrl.GetInstance().OpenToastUI("红包不足");
            return;
        }
        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            // DoCash is passed as the second callback, so the withdrawal is sent only after the ad
            // flow calls it.
            MySentManager.GetInstance().ShowFullVideoAd(null, () =>
            {
                DoCash(cashItemInfo);
            });
        }
        else
        {
            DoCash(cashItemInfo);
        }

    }


    void DoCash(CashItemInfo info)
    {
        RequestUtils.PayApply("pay/apply", info.id, (JSONObject res) =>
        {
            GameCtrl.GetInstance().OpenToastUI("提现成功");
            GameManager.GetInstance().GetGameData().data.total_packet = res["remain_packet"].ToInt();
            EventBus.GetInstance().Emit("--refresh-money-count--", null);
            // Emitting the event again re-runs this panel's own Refresh, because it is subscribed
            // while enabled.
            EventBus.GetInstance().Emit(EventDef.LOAD_CASH_DATA_SUCCESS, CashDataManager.GetInstance().GetCashData()["data"]);
        }, (int errcode, string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }
}
