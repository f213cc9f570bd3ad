/*
 * Renders one withdrawal history row from a server record and colours all three texts by the
 * record's status.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashRecordItem : MonoBehaviour
{
	public Text textRecordTime;
	public Text textRecordNum;

	public Text textRecordStatus;

	public Color colorNormalText;
	public Color colorRedText;

	/// <summary>
	/// Expects the fields time (unix seconds), amount, desc and status; the amount is shown with
	/// two decimals followed by the yuan sign.
	/// </summary>
	public void Init(JSONObject itemData)
	{
		textRecordTime.text = Constant.unix2Str(itemData["time"].i, "MM/dd HH:mm:ss");
		textRecordNum.text = itemData["amount"].ToFloat().ToString("F2") + "元";
		textRecordStatus.text = itemData["desc"].str;

		Color color = GetTextColor((int)itemData["status"].i);
		textRecordTime.color = color;
		textRecordNum.color = color;
		textRecordStatus.color = color;

		// Refits each text's width right away so that the row lays out with the new strings in the
		// same frame.
		textRecordTime.GetComponent<ContentSizeFitter> ().SetLayoutHorizontal ();
		textRecordNum.GetComponent<ContentSizeFitter> ().SetLayoutHorizontal ();
		textRecordStatus.GetComponent<ContentSizeFitter> ().SetLayoutHorizontal ();
	}

	/// <summary>
	/// 1红包已到账
	/// 2红包发放中
	/// 3红包转化中
	/// 4账号异常，红包已取消
	/// 5提现失败，红包已退回
	/// 6提现失败，红包已退回
	/// 7红包异常，红包已取消
	/// 8订单支付失败，红包已退回
	/// </summary>
	/// <param name="status"></param>
	/// <returns></returns>
	private Color GetTextColor(int status)
	{
		// Statuses 1 to 3 use the normal colour; 4 to 8 and any unknown value use red.
		switch (status)
		{
			case 1:
				return this.colorNormalText;
			case 2:
				return this.colorNormalText;
			case 3:
				return this.colorNormalText;
			case 4:
				return this.colorRedText;
			case 5:
				return this.colorRedText;
			case 6:
				return this.colorRedText;
			case 7:
				return this.colorRedText;
			case 8:
				return this.colorRedText;
			default:
				return this.colorRedText;
		}
	}
}
