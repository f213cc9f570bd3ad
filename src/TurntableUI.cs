/*
 * Runs the lucky wheel: each spin costs a rewarded video, then rotates the wheel to the slot of
 * the granted reward and opens the reward screen. The remaining spin count is wheel_limit minus
 * cur_wheel_count, and the count is saved after each spin. _isRunning blocks new spins and the
 * back button from the ad request until the result appears. A banner is shown on enable, after an
 * interstitial when one is ready, and removed on disable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TurntableUI : MonoBehaviour
{
    public Button btnBack;
    public Button startTurnBackBtn;
    public Text surplusCountText;
    public GameObject turntableitem;
    private JSONObject _turntableData;
    public GameObject chooseImg;
    private bool _isRunning;

    private void OnEnable()
    {
        chooseImg.SetActive(false);
        surplusCountText.text = GameManager.GetInstance().GetGameData().config.wheel_limit - GameManager.GetInstance().GetGameData().data.cur_wheel_count + "";
        if (MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            GameCtrl.GetInstance().CheckShowInsterAD("wheel", delegate
            {
                AdController.GetInstance().bannerAd.showBannerAd(0);
            });
        }
        else
        {
            AdController.GetInstance().bannerAd.showBannerAd(0);
            AdController.GetInstance().interAd.LoadInterAd();
        }
    }

    private void OnDisable()
    {
        AdController.GetInstance().bannerAd.removeBannerAd();
    }

    private void Start()
    {
        // Start runs once per object, so these listeners are not added twice when the panel is
        // reopened.
        btnBack.onClick.AddListener(OnClickBackBtn);
        startTurnBackBtn.onClick.AddListener(OnClickLotteryBtn);
    }

    void OnLoadTurntableDataSuccess(System.Object param)
    {

    }

    void OnClickBackBtn()
    {
        if (_isRunning)
            return;
        GameCtrl.GetInstance().CloseLuckyTurntableUI();
        GameManager.GetInstance().ShowInterAdByShowMainCount();

    }

    void OnClickLotteryBtn()
    {
        Constant.ButtonPlayAnimation(startTurnBackBtn.gameObject);
        if (Constant.GetSurplusWheelCount() <= 0)
        {
            GameCtrl.GetInstance().OpenToastUI("转盘次数已用完！！！");
            return;
        }
        if (_isRunning == false)
        {
            // Set before the ad request; the second ADVideo callback clears it so the wheel can be
            // used again when no reward comes.
            _isRunning = true;
            JSONObject jb = new JSONObject();
            jb.AddField("pos", "wheel");
            MySentManager.GetInstance().ADVideo(jb, DoLottery, () => { _isRunning = false; });
        }
    }

    private void DoLottery(JSONObject json)
    {
        // Maps the reward value to a wheel slot and stores it as "pos" for StartRun.
        json.AddField("pos", Constant.GetWheelIndex(json["reward"].ToInt()));
        StartRun(json);
    }

    public void StartRun(JSONObject res = null)
    {
        chooseImg.SetActive(false);
        int itemSlotIndex = res["pos"].ToInt();
        float currentItemSlotRotateZ = this.turntableitem.transform.localRotation.eulerAngles.z % 360;//当前图标的角度
        // Turns the current angle z into the turn that brings it back to 0: z = 100 gives 260.
        currentItemSlotRotateZ = currentItemSlotRotateZ > 0 ? 360 - currentItemSlotRotateZ : 0 - currentItemSlotRotateZ;
        // Adds seven full turns backwards and 60 degrees per slot, so the wheel always ends at 60
        // × slot degrees. With z = 100 and slot 2 the turn is 260 − 2520 + 120 = −2140 degrees
        // over 4 seconds.
        turntableitem.LeanRotateAroundLocal(Vector3.forward, currentItemSlotRotateZ - 360 * 7 + 60 * itemSlotIndex, 4).setEaseInOutQuad().setOnComplete(delegate
        {
            LeanTween.delayedCall(turntableitem, 0.2f, delegate
            {
                chooseImg.SetActive(true);
                GameCtrl.GetInstance().OpenReceiveUI(res["reward"].ToString(), res["fake_packet"].ToString(), true, null, true);
                // The count is increased only after the animation, then saved under
                // cur_wheel_count and shown again.
                GameManager.GetInstance().GetGameData().data.cur_wheel_count++;
                SharedPreUtils.GetInstance().putInt("cur_wheel_count", GameManager.GetInstance().GetGameData().data.cur_wheel_count);
                surplusCountText.text = GameManager.GetInstance().GetGameData().config.wheel_limit - GameManager.GetInstance().GetGameData().data.cur_wheel_count + "";
                _isRunning = false;
            });
        });
    }
}
