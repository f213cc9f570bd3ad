/*
 * Draws one clock-in withdrawal option and forwards clicks on it to the handler given in Init. One
 * of three background images is active at a time (disabled, selected or normal), and the money
 * text colour changes with it. The pad calls MaybeSelect on each item with the chosen id so that
 * only the matching item shows as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClockInCashItem : MonoBehaviour, ICashItem
{
	public Image imgBgDisabled;
	public Image imgBgSelected;
	public Image imgBgNormal;

	public Text textMoney;
	public Text textTitle;

	public Button btnCash;

	public Color colorDisabledMoney;
	public Color colorSelectedMoney;
	public Color colorNormalMoney;

	private CashItemInfo _cashItemInfo = null;
	private IOnClickCashItem _clickHandler = null;

	public void Init(CashItemInfo info, IOnClickCashItem clickHandler)
	{
		_cashItemInfo = info;
		_clickHandler = clickHandler;

		textTitle.text = "连续打卡" + info.clockIndays + "天";
		// Money is shown rounded down to two decimals.
		textMoney.text = Constant.ToFixedFloor(info.money, 2) + "元";

		if (info.disabled)
		{
			ToDisbale();
		}
		else
		{
			ToNormal();
		}
	}

	public CashItemInfo GetData()
	{
		return _cashItemInfo;
	}

	/// <summary>
	/// Selects this item when its id matches and sets it to the normal style otherwise; it does
	/// nothing before Init.
	/// </summary>
	public void MaybeSelect(int id)
	{
		if (_cashItemInfo == null)
		{
			return;
		}

		if (_cashItemInfo.id == id)
		{
			ToSelected();
			return;
		}
		ToNormal();
	}

	public void UnSelect()
	{
		ToNormal();
	}


	void OnEnable()
	{
		btnCash.onClick.AddListener(() => {
			// The handler is looked up when the click happens, so clicks before Init or after
			// OnDisable do nothing.
			_clickHandler?.OnClickClockInCashItem(_cashItemInfo);
		});
	}

	void OnDisable()
	{
		btnCash.onClick.RemoveAllListeners();
		// Drops the data and handler, so Init must be called again after the item is re-enabled.
		_cashItemInfo = null;
		_clickHandler = null;
	}

	private void ToSelected()
	{
		textMoney.color = colorSelectedMoney;

		imgBgDisabled.gameObject.SetActive(false);
		imgBgSelected.gameObject.SetActive(true);
		imgBgNormal.gameObject.SetActive(false);
	}

	private void ToNormal()
	{
		textMoney.color = colorNormalMoney;

		imgBgDisabled.gameObject.SetActive(false);
		imgBgSelected.gameObject.SetActive(false);
		imgBgNormal.gameObject.SetActive(true);
	}

	private void ToDisbale()
	{
		textMoney.color = colorDisabledMoney;

		imgBgDisabled.gameObject.SetActive(true);
		imgBgSelected.gameObject.SetActive(false);
		imgBgNormal.gameObject.SetActive(false);
	}
}
