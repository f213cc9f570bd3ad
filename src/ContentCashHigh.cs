/*
 * Fills the high-tier withdrawal panel from the local pay data and submits a withdrawal for the
 * option selected in PadCashHigh. On enable it subscribes to LOAD_CASH_DATA_SUCCESS and also
 * renders the local data at once, expecting the root object with a "pay" child. A refresh sets the
 * description, passes the pay object on for the clock-in display, and then rebuilds the layout.
 * Submitting needs a WeChat login; the server's remaining packet count then updates the game data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContentCashHigh : MonoBehaviour
{
    public GameObject objUserInfoPad;
    public GameObject objClockInPad;
    public GameObject objCashPad;
    public GameObject objCashDescPad;

    public Button btnCash;
    public Text textCashDesc;

    void OnEnable()
    {
        EventBus.GetInstance().AddListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);

        JSONObject jo = CashDataManager.GetInstance().GetCashData();
        // Passes the whole root object, because Refresh reads jo["pay"].
        OnLoadCashDataSuccess(jo);

        btnCash.onClick.AddListener(OnClickedCash);

        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
        transform.GetComponent<ContentSizeFitter>().SetLayoutVertical();
    }

    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_CASH_DATA_SUCCESS, OnLoadCashDataSuccess);
        btnCash.onClick.RemoveAllListeners();
    }

    void OnLoadCashDataSuccess(System.Object param)
    {
        // The cast expects any emitted payload to be a JSONObject with a "pay" field.
        StartCoroutine(Refresh((JSONObject)param));
    }


    private IEnumerator Refresh(JSONObject jo)
    {
        // Waits until the end of the frame so that text and layout changes apply after the current
        // frame's UI update.
        yield return new WaitForEndOfFrame();
        // Turns the literal backslash-n and backslash-br sequences in the text into real line
        // breaks.
        textCashDesc.text = jo["pay"]["desc"].str.Replace("\\n", "\n").Replace("\\<br>", "\n");
        EventBus.GetInstance().Emit(EventDef.UPDATE_CLOCK_IN_INFO, jo["pay"]);
        OnReLayoutSV(null);
    }

    private void OnReLayoutSV(System.Object param)
    {
        Debug.Log("WithdrawUI: OnReLayoutSV");
        // Delays by 0.1 seconds so that the new text sizes exist before the description pad is
        // refitted and the root layout is rebuilt.
        LeanTween.delayedCall(0.1f, () =>
        {
            this.objCashDescPad.GetComponent<ContentSizeFitter>().SetLayoutVertical();

            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
            transform.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        });
    }

    void OnClickedCash()
    {
        Debug.Log("OnClickedCash");
        // A user who is not logged in is sent to the WeChat login, and the tap does not withdraw.
        if (!MySentManager.GetInstance().IsLogin())
        {
            MySentManager.GetInstance().LoginWX();
            return;
        }

        var cashItemInfo = this.objCashPad.GetComponent<PadCashHigh>().GetSelectedCashItemInfo();
        DoCash(cashItemInfo);
    }


    void DoCash(CashItemInfo info)
    {
        Debug.Log("DoCash: " + info.ToString());
        JSONObject jo = new JSONObject();
        jo.AddField("id", info.id);
        // On success the total_packet count is replaced by the server's remain_packet, and
        // listeners are told to refresh the money display; on failure the server's message is
        // shown.
        RequestUtils.PayApply("pay/apply", info.id, (JSONObject res) =>
        {
            GameCtrl.GetInstance().OpenToastUI("提现成功");
            GameManager.GetInstance().GetGameData().data.total_packet = res["remain_packet"].ToInt();
            EventBus.GetInstance().Emit("--refresh-money-count--", null);
        }, (int errcode, string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }
}
