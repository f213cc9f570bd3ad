using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导：每一步高亮一个目标并显示说明 (Data/help)
/// </summary>
public class HelpUI : MonoBehaviour
{
    public enum HelpState
    {
        HelpStep1
    }

    private static HelpUI instance;

    public GameObject helpObj;
    public Guide guide;
    public HelpInfoPanel helpInfoPanel;
    public Button helpBtn;
    /// <summary>
    /// 每一步高亮的目标
    /// </summary>
    public Image[] stepTargets;

    public static HelpUI GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        helpBtn.onClick.AddListener(OnClickHelpBtn);
    }

    /// <summary>
    /// Shows the step unless the guide is done or already showing.
    /// </summary>
    public void CheckHelp(HelpState state)
    {
        if (GameManager.GetInstance().GetGameData().data.is_complete_guide || helpObj.activeSelf)
        {
            return;
        }
        helpObj.SetActive(true);
        guide.ShowHelp((int)state + 1, stepTargets[(int)state]);
        JSONObject help = new JSONObject(Resources.Load<TextAsset>("Data/help").text);
        helpInfoPanel.SetData(help[state.ToString()]);
    }

    /// <summary>
    /// Ends the guide and keeps the flag on the server.
    /// </summary>
    private void OnClickHelpBtn()
    {
        helpObj.SetActive(false);
        GameManager.GetInstance().GetGameData().data.is_complete_guide = true;
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("is_complete_guide", 1);
        RequestUtils.GamePatch("game/patchData", jsonObject, null, null);
    }
}
