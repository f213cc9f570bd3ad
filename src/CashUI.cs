using UnityEngine;
using UnityEngine.UI;

// 提现界面

public class CashUI : MonoBehaviour
{
	public Button btnSettings;
	public Button backBtn;

	void OnEnable()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			JSONObject jpd = MySentManager.GetInstance().GetConfig();
			if (!jpd.IsNull)
			{
				bool flag = int.Parse(jpd["is_setting"].ToString()) != 0;
				btnSettings.gameObject.SetActive(flag);
				if (flag)
				{
				
					btnSettings.onClick.AddListener(delegate ()
					{
						
					});
				}
			}
		}
		backBtn.onClick.AddListener(OnClickBackBtn);

		LeanTween.delayedCall(0.6f, () =>
		{
			MySentManager.GetInstance().ShowInsterAd("");
		});
	}

	void OnClickBackBtn()
	{
		GameCtrl.GetInstance().CloseWithdrawUI();
		GameManager.GetInstance().ShowInterAdByShowMainCount();
	}


	void OnDisable()
	{
		btnSettings.onClick.RemoveAllListeners();
		backBtn.onClick.RemoveAllListeners();
	}
}
