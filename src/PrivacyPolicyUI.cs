/*
 * Shows the Data/privacyPolicy text with {gamename} filled in. The close listener is added on each
 * enable and cleared on disable, so listeners do not pile up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyUI : MonoBehaviour
{
    public Button closeBtns;
    public RectTransform content;
    public Text infoText;
    private void OnEnable()
    {
        closeBtns.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().ClosePrivacyPolicyUI();
        }
        );
        infoText.text = Resources.Load<TextAsset>("Data/privacyPolicy").text.Replace("{gamename}", "爷爷爱消消");
    }
    private void OnDisable()
    {
        closeBtns.onClick.RemoveAllListeners();
    }

}
