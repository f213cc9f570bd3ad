/*
 * Fills a help panel's title and info texts from the JSON fields of the same names, skipping any
 * Text left unassigned; clickText is not set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpInfoPanel : MonoBehaviour
{
    /// <summary>
    /// 标题
    /// </summary>
    public Text titleText;
    /// <summary>
    /// 讲解内容
    /// </summary>
    public Text infoText;
    /// <summary>
    /// 点击过渡UI
    /// </summary>
    public Text clickText;


    public void SetData(JSONObject data)
    {
        if (titleText != null)
        {
            titleText.text = data["title"].str;
        }

        if (infoText != null)
        {
            infoText.text = data["info"].str;
        }
    }
}
