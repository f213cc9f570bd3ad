/*
 * Builds one ClockInCashItem row per withdrawal tier under this object and remembers the selected
 * tier. ShowItems destroys the old rows, then selects the first tier not marked disabled. A row's
 * click comes back through OnClickClockInCashItem, which passes the chosen id to every row. On
 * enable, the tiers come from CashDataManager's cached data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 提现档位列表 (payInfo 的 data.pay_fake_item)；选中第一个可用档位
/// </summary>
public class PadCashLow : MonoBehaviour, IOnClickCashItem
{
    public ClockInCashItem itemPrefab;

    private List<ClockInCashItem> items = new List<ClockInCashItem>();
    private CashItemInfo selected;

    void OnEnable()
    {
        ShowItems(CashDataManager.GetInstance().GetCashData()["data"]["pay_fake_item"]);
    }

    /// <summary>
    /// One row per entry (id, amount, optional days and disabled).
    /// </summary>
    protected void ShowItems(JSONObject list)
    {
        foreach (ClockInCashItem item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();
        // Resetting selected lets the first enabled tier of the new list be picked; if every tier
        // is disabled, nothing is selected and GetSelectedCashItemInfo returns null.
        selected = null;
        for (int i = 0; i < list.Count; i++)
        {
            CashItemInfo info = new CashItemInfo();
            info.id = list[i]["id"].ToInt();
            info.money = list[i]["amount"].ToFloat();
            info.clockIndays = list[i].HasField("days") ? list[i]["days"].ToInt() : 0;
            info.disabled = list[i].HasField("disabled") && list[i]["disabled"].ToString() == "true";
            ClockInCashItem item = Instantiate(itemPrefab, transform);
            item.Init(info, this);
            items.Add(item);
            if (selected == null && !info.disabled)
            {
                OnClickClockInCashItem(info);
            }
        }
    }

    public void OnClickClockInCashItem(CashItemInfo info)
    {
        // A click on a disabled tier changes nothing and keeps the earlier selection.
        if (info.disabled)
        {
            return;
        }
        selected = info;
        foreach (ClockInCashItem item in items)
        {
            item.MaybeSelect(info.id);
        }
    }

    public CashItemInfo GetSelectedCashItemInfo()
    {
        return selected;
    }
}
