/*
 * Drives the end-of-level popup, whose three panels Init selects: 1 for pass, 2 for energy reward,
 * 3 for out of energy. Each time the popup is enabled, its buttons are disabled. A one-second
 * delayed MovePos(false) raises the panels and re-enables the buttons, and a "--kwad-flow--" event
 * locks them again for two seconds. Every energy change is saved locally under "cur_energy",
 * announced with "--refresh-energy--" and sent to game/patchData.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PassUI : MonoBehaviour
{
    public GameObject passPanel;
    public GameObject energyPanel;
    public GameObject notEnergyPanel;
    public Text contentText;    //内容一
    public Text contentText1;    //内容二
    public Text energyAddText; //能量添加内容
    public Text energyAddText1; //能量添加内容

    public Button nextLvBtn;     //下一关按钮
    public Button receiveBtn;    //领取 按钮
    public Button getNowBtn;     //立即获取 按钮
    public Button closeBtn;      //关闭 按钮

    private int price;

    // Start is called before the first frame update
    void Start()
    {
        nextLvBtn.onClick.AddListener(OnClickNextLvBtn);
        receiveBtn.onClick.AddListener(OnClickRecieveBtn);
        getNowBtn.onClick.AddListener(OnClickGetNowBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }

    private void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().ClosePassUI();
        GameManager.GetInstance().ShowInterAdByShowMainCount();
    }

    private void OnClickGetNowBtn()
    {
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("pos", "addenergy");
        // When the rewarded video succeeds, the popup reopens on the energy-reward panel (2).
        MySentManager.GetInstance().ADVideo(jsonObject, res =>
        {
            GameCtrl.GetInstance().ClosePassUI();
            GameCtrl.GetInstance().OpenPassUI(2);
        }, null);
    }

    private void OnClickRecieveBtn()
    {
        // Adds config.energy_add and then clamps to config.energy_limit; for example, 4 + 3 with a
        // limit of 5 stores 5.
        GameManager.GetInstance().energy += GameManager.GetInstance().GetGameData().config.energy_add;
        if (GameManager.GetInstance().energy > GameManager.GetInstance().GetGameData().config.energy_limit)
        {
            GameManager.GetInstance().energy = GameManager.GetInstance().GetGameData().config.energy_limit;
        }
        SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);

        //添加完毕事件，添加则执行
        EventBus.GetInstance().Emit("--refresh-energy--", null);
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("energy", GameManager.GetInstance().energy);
        RequestUtils.GamePatch("game/patchData", jsonObject, null, null);

        GameCtrl.GetInstance().ClosePassUI();
    }

    private void OnClickNextLvBtn()
    {
        // Score is reset before the energy check, so it is also cleared when the player is out of
        // energy.
        GameManager.GetInstance().score = 0;
        // With exactly zero energy the level does not start, and the popup switches to the
        // out-of-energy panel (3) instead.
        if (GameManager.GetInstance().energy == 0)
        {
            //添加完毕事件，添加则执行左上角的图片
            EventBus.GetInstance().Emit("--show-contentobj--", null);
            GameCtrl.GetInstance().ClosePassUI();
            GameCtrl.GetInstance().OpenPassUI(3);
            return;
        }

        // Starting a level costs one energy, which is spent before START_GAME is emitted with the
        // current lv.
        GameManager.GetInstance().energy -= 1;
        SharedPreUtils.GetInstance().putInt("cur_energy", GameManager.GetInstance().energy);
        //添加完毕事件，添加则执行
        EventBus.GetInstance().Emit("--refresh-energy--", null);
        GameCtrl.GetInstance().ClosePassUI();
        EventBus.GetInstance().Emit(EventDef.START_GAME, GameManager.GetInstance().lv);

        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("energy", GameManager.GetInstance().energy);
        RequestUtils.GamePatch("game/patchData", jsonObject, null, null);

        // When lv is even at this point, the pass-type red packet (5) also opens.
        if (GameManager.GetInstance().lv % 2 == 0)
        {
            GameCtrl.GetInstance().OpenRedPacketUI(5, null);
        }
    }

    private void OnEnable()
    {
        Debug.Log("PassUI OnEnable");
        // Paired with the RemoveListener in OnDisable, so reopening the popup does not stack
        // handlers.
        EventBus.GetInstance().AddListener("--kwad-flow--", KwadFlow);
        //进来之后按钮设置为不可用
        nextLvBtn.interactable = false;
        receiveBtn.interactable = false;
        getNowBtn.interactable = false;
        // The flow ad and the panel rise wait one second after enabling.
        LeanTween.delayedCall(1f, () =>
        {
            Debug.Log("PassUI MovePos");
            MySentManager.GetInstance().ShowFlowAd(100);
            MovePos(false);
        });
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener("--kwad-flow--", KwadFlow);
    }

    private void KwadFlow(object obj)
    {
        // Each event locks all three buttons for two seconds.
        nextLvBtn.interactable = false;
        receiveBtn.interactable = false;
        getNowBtn.interactable = false;
        LeanTween.delayedCall(2, () =>
        {
            nextLvBtn.interactable = true;
            receiveBtn.interactable = true;
            getNowBtn.interactable = true;
        });
    }

    public void Init(int index)
    {
        // A targetLv of 0 means there is no level goal. Otherwise the remaining count includes the
        // current level; for example, targetLv 10 at lv 8 shows 3.
        int targetLv = CashDataManager.GetInstance().GetTargetLv();
        if (targetLv != 0)
        {
            contentText.text =
                $"再过<color=red>{targetLv - GameManager.GetInstance().lv + 1}关</color>即可提现<color=red>{CashDataManager.GetInstance().GetMoneyAmount()}元</color>";
            contentText1.text =
                $"再过<color=red>{targetLv - GameManager.GetInstance().lv + 1}关</color>即可提现<color=red>{CashDataManager.GetInstance().GetMoneyAmount()}元</color>";
        }
        else
        {
            contentText.text =
                $"只要达到金额即可提现<color=red>{CashDataManager.GetInstance().GetMoneyAmount()}元</color>";
            contentText1.text =
                $"只要达到金额即可提现<color=red>{CashDataManager.GetInstance().GetMoneyAmount()}元</color>";
        }

        energyAddText.text = $"+{GameManager.GetInstance().GetGameData().config.energy_add}";
        energyAddText1.text = $"+{GameManager.GetInstance().GetGameData().config.energy_add}";

        // An index other than 1 to 3 leaves each panel's active state as it was.
        if (index == 1)
        {
            passPanel.SetActive(true);
            energyPanel.SetActive(false);
            notEnergyPanel.SetActive(false);
        }
        else if (index == 2)
        {
            passPanel.SetActive(false);
            energyPanel.SetActive(true);
            notEnergyPanel.SetActive(false);
        }
        else if (index == 3)
        {
            passPanel.SetActive(false);
            energyPanel.SetActive(false);
            notEnergyPanel.SetActive(true);
        }

        // Panels start in the lowered position; the delayed MovePos(false) from OnEnable raises
        // them.
        MovePos(true);
    }

    public void MovePos(bool isOpen)
    {
        if (isOpen)
        {
            // True lowers the panels to half a screen height plus 100 below the anchor, and false
            // raises them to a quarter height plus 100. On a 1920-pixel screen that is y = -1060
            // versus y = -580.
            passPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 2f - 100);
            energyPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 2f - 100);
            notEnergyPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 2f - 100);
        }
        else
        {
            nextLvBtn.interactable = true;
            receiveBtn.interactable = true;
            getNowBtn.interactable = true;
            passPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 4f - 100);
            energyPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 4f - 100);
            notEnergyPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Screen.height / 4f - 100);
        }
    }
}
