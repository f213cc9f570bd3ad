/*
 * Serves withdrawal data from the bundled Resources text asset "Data/payInfo" and matches the
 * player's level against the config's withdraw thresholds. GetTargetLv stores in the shared index
 * field the position of the threshold it picked, and GetMoneyAmount reads that field, so
 * GetTargetLv must run first for the amount to match the current target. GetCashData is called
 * once per lookup, so every call loads and parses the asset again.
 */
using UnityEngine;

public class CashDataManager
{
	private static CashDataManager _instance = null;

	public static CashDataManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new CashDataManager();
		}
		return _instance;
	}

	private JSONObject _cashData = null;

	/// <summary>
	/// Returns a newly parsed object on each call, so edits made to a returned object are not
	/// visible to the next caller.
	/// </summary>
	public JSONObject GetCashData()
	{
		return new JSONObject ((Resources.Load ("Data/payInfo") as TextAsset).text, -2, false, false);
	}

	/// <summary>
	/// Position in config.withdraw of the last target found by GetTargetLv; GetMoneyAmount looks
	/// for the item whose id equals index + 1.
	/// </summary>
	int index;
	//获取指定提现金额
	public float GetMoneyAmount()
    {
		// Scans pay_fake_item for the entry whose id is index + 1 and returns its amount, or 0
		// when none matches.
		JSONObject cashArry = GetCashData()["data"]["pay_fake_item"];

		for (int i = 0; i < cashArry.Count; i++)
		{
			if (index + 1 == cashArry[i]["id"].i)
			{
				return cashArry[i]["amount"].f;
			}
		}
		return 0;
	}


	//获取提现目标关卡
	public int GetTargetLv()
    {
		// Walks the ascending thresholds: with withdraw [10, 20, 30], level 15 gives 20 (index 1)
		// and level 35 gives 30 (index 2). With an empty list, or a single threshold below the
		// level, it returns 0 and index keeps its old value.
		int targetLv = 0;
		if (GameManager.GetInstance().GetGameData() != null && GameManager.GetInstance().GetGameData().config != null)
		{
			for (int i = 0; i < GameManager.GetInstance().GetGameData().config.withdraw.Count; i++)
			{
				if (i == 0)
				{
					if (GameManager.GetInstance().lv <= GameManager.GetInstance().GetGameData().config.withdraw[0])
					{
						targetLv = GameManager.GetInstance().GetGameData().config.withdraw[0];
						index = 0;
						return targetLv;
					}
				}
				else
				{
					if (GameManager.GetInstance().lv<= GameManager.GetInstance().GetGameData().config.withdraw[i] && GameManager.GetInstance().lv > GameManager.GetInstance().GetGameData().config.withdraw[i - 1])
					{
						targetLv = GameManager.GetInstance().GetGameData().config.withdraw[i];
						index = i;
						return targetLv;
					}
					else if(i == GameManager.GetInstance().GetGameData().config.withdraw.Count-1 && GameManager.GetInstance().lv > GameManager.GetInstance().GetGameData().config.withdraw[i] && GameManager.GetInstance().lv >= GameManager.GetInstance().GetGameData().config.withdraw[i-1])
                    {
						targetLv = GameManager.GetInstance().GetGameData().config.withdraw[GameManager.GetInstance().GetGameData().config.withdraw.Count-1];
						index = GameManager.GetInstance().GetGameData().config.withdraw.Count - 1;
						return targetLv;
					}
				}
			}
		}
		return targetLv;
	}

	//找到0 的 获取对应的fake id
	public int GetFirstNoCashOutId()
	{
		// Returns the id of the pay_fake_item entry at the same position as the first zero in
		// config.withdraw, or 0 if there is none, so both lists are expected to line up by
		// position.
		int targetid = 0;
		JSONObject cashArry = GetCashData()["data"]["pay_fake_item"];

		if (GameManager.GetInstance().GetGameData().config != null)
		{
			for (int i = 0; i < GameManager.GetInstance().GetGameData().config.withdraw.Count; i++)
			{
				if (GameManager.GetInstance().GetGameData().config.withdraw[i] == 0)
				{
					return (int)cashArry[i]["id"].i;
				}
			}
		}
		return targetid ;
	}
}
