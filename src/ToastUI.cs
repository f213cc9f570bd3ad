using UnityEngine;
using UnityEngine.UI;

public class ToastUI : MonoBehaviour
{
    public int titleMaxWidth;
    public int contentMaxWidth;
    public Text textTitle;
    public Text textContent;
    public GameObject toast;

    public void Init(string msg, string title = "")
    {
        // Sizes the title and message separately, then rebuilds the whole toast so its frame fits
        // them.
        SetText(ref textTitle, title, ref titleMaxWidth);
        SetText(ref textContent, msg, ref contentMaxWidth);
        LayoutRebuilder.ForceRebuildLayoutImmediate(toast.GetComponent<RectTransform>());
    }

    private void OnEnable()
    {
        // Fade-out starts 3 s after each enable, by method name.
        Invoke("DoClose", 3);
    }

    private void SetText(ref Text textCtrl, string textStr, ref int maxWidth)
    {
        // An empty string hides that line.
        if (textStr != "")
        {
            // The text first sizes to its preferred width. If that exceeds maxWidth, the width is
            // fixed at maxWidth; for example, a preferred 600 with a max of 400 becomes 400.
            textCtrl.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            textCtrl.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            textCtrl.text = textStr;
            if (textCtrl.preferredWidth > maxWidth)
            {
                textCtrl.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                textCtrl.GetComponent<RectTransform>().sizeDelta = new Vector2(maxWidth, 0);
            }

            textCtrl.gameObject.SetActive(true);
        }
        else
        {
            textCtrl.gameObject.SetActive(false);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(textCtrl.rectTransform);
    }

    private void DoClose()
    {
        // Fades the CanvasGroup alpha from 1 to 0 over 0.4 s before closing.
        LeanTween.value(toast, (val) =>
        {
            toast.GetComponent<CanvasGroup>().alpha = val;
        }, 1, 0, 0.4f).setEaseOutQuart().setOnComplete(() =>
        {
            GameCtrl.GetInstance().CloseToastUI(toast);
        });
    }
}
