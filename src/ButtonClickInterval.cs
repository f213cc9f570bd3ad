/*
 * Throttles a Button: a click plays the click sound, makes the button non-interactable and
 * re-enables it once more than intervalV seconds (default 1) of scaled frame time have passed, so
 * while Time.timeScale is 0 it stays locked.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 按钮间隔
/// </summary>
public class ButtonClickInterval : MonoBehaviour
{
    private Button btn;
    [HideInInspector]
    public float intervalV = 1;
    private bool isClick = false;
    private float intervalTiem = 0;
    private void OnEnable()
    {
        // Added on enable and removed on disable, so re-enabling the component never registers the
        // handler twice.
        GetBtn().onClick.AddListener(OnClickBtn);
    }
    private void OnDisable()
    {
        GetBtn().onClick.RemoveListener(OnClickBtn);
        intervalTiem = 0;
        isClick = false;
        GetBtn().interactable = true;
    }
    private void Update()
    {
        if (isClick)
        {
            intervalTiem += Time.deltaTime;
            if (intervalTiem > intervalV)
            {
                intervalTiem = 0;
                isClick = false;
                btn.interactable = true;
            }
        }
    }
    Button GetBtn()
    {
        if (btn == null)
        {
            btn = GetComponent<Button>();
        }
        return btn;
    }
    private void OnClickBtn()
    {
        AudioCtrl.GetInstance().PlayClickAudio();
        GetBtn().interactable = false;
        isClick = true;
        intervalTiem = 0;
    }
}
