/*
 * Shows the user agreement from a Resources text asset, replacing the {gamename} placeholder with
 * a fixed title; the close listener is removed on disable so it does not stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserAgreementUI : MonoBehaviour
{
    public Button closeBtns;
    public RectTransform content;
    public Text infoText;

    private void OnEnable()
    {
        closeBtns.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().CloseUserAgreementUI();
        });
        string str = Resources.Load<TextAsset>("Data/userAgreement").text;
        infoText.text = str.Replace("{gamename}", "爷爷爱消消");
    }

    void OnDisable()
    {
        closeBtns.onClick.RemoveAllListeners();
    }
}
