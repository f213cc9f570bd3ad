/*
 * Plays reward animations. An icon flies from a point to the main screen's red or gold counter, or
 * a "+n" label rises from a counter. Each animation creates its object under this manager,
 * destroys it when the LeanTween move ends, and then runs the callback. GetInstance returns the
 * instance set in Awake, so it is null until this object is activated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞红包/金币与加数字动画，目标为主界面的红包和现金数字
/// </summary>
public class EffectsManager : MonoBehaviour
{
    private static EffectsManager instance;

    public GameObject redIconPrefab;
    public GameObject goldIconPrefab;
    public Text addTextPrefab;

    public static EffectsManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    private Transform Counter(bool isRed)
    {
        return isRed ? GameManager.GetInstance().redMoneyText.transform : GameManager.GetInstance().goldMoneyText.transform;
    }

    /// <summary>
    /// An icon flies from startPos to the red or gold counter, then onArrive runs.
    /// </summary>
    public void PlayFlyEggOrCoin(Vector3 startPos, bool isRed, Action onArrive)
    {
        GameObject icon = Instantiate(isRed ? redIconPrefab : goldIconPrefab, transform);
        icon.transform.position = startPos;
        // The flight takes 0.6 s. The callback runs only after the icon is destroyed.
        LeanTween.move(icon, Counter(isRed).position, 0.6f).setOnComplete(() =>
        {
            Destroy(icon);
            onArrive?.Invoke();
        });
    }

    /// <summary>
    /// "+amount" rises from the counter and disappears.
    /// </summary>
    public void PlayAddCoinTextEffect(int amount, bool isRed, Action onComplete)
    {
        Text text = Instantiate(addTextPrefab, transform);
        text.text = "+" + amount;
        text.transform.position = Counter(isRed).position;
        // The label rises 60 units from the counter over 0.8 s. It is destroyed before onComplete
        // runs.
        LeanTween.moveLocalY(text.gameObject, text.transform.localPosition.y + 60, 0.8f).setOnComplete(() =>
        {
            Destroy(text.gameObject);
            onComplete?.Invoke();
        });
    }
}
