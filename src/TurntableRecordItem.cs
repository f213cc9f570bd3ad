/*
 * Fills one turntable record row with a date formatted by Constant.unix2Str as "yyyy.M.d", the
 * reward name and its count, then rebuilds each text's layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableRecordItem : MonoBehaviour
{
    public Text textTime;
    public Text textReward;
    public Text textNum;

    public void Init(long time, string reward, int num)
    {
        textTime.text = Constant.unix2Str(time, "yyyy.M.d");
        textReward.text = reward;
        // Rewards whose name contains "水" show no count.
        if (reward.IndexOf("水")!= -1)
        {
            textNum.text = "";
        }
        else
        {
            textNum.text = $"{num}";
        }
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(textTime.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(textReward.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(textNum.GetComponent<RectTransform>());
    }
}
