/*
 * Opens the withdrawal screen, showing the settings button only on Android when the config's
 * is_setting is non-zero, and shows an interstitial ad 0.6 seconds after opening.
 */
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
			JSONObject config = MySentManager.GetInstance().GetConfig();
			if (!config.IsNull)
			{
				bool isSetting = int.Parse(config["is_setting"].ToString()) != 0;
				btnSettings.gameObject.SetActive(isSetting);
				if (isSetting)
				{
				
					btnSettings.onClick.AddListener(delegate ()
					{
						
					});
				}
			}
		}
		// Listeners are added on each enable and all of them are removed in OnDisable, so
		// reopening the screen does not stack handlers.
		backBtn.onClick.AddListener(OnClickBackBtn);

		LeanTween.delayedCall(0.6f, () =>
		{
			MySentManager.GetInstance().ShowInsterAd("");
		});
	}

	void OnClickBackBtn()
	{
		// Closes the screen first and then lets GameManager decide whether to show an
		// interstitial.
		GameCtrl.GetInstance().CloseWithdrawUI();
		GameManager.GetInstance().ShowInterAdByShowMainCount();
	}


	void OnDisable()
	{
		btnSettings.onClick.RemoveAllListeners();
		backBtn.onClick.RemoveAllListeners();
	}
}
