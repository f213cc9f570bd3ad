/*
 * Holds references to one exchange entry's name, progress, icon and button widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeItem : MonoBehaviour
{
    public Text textName;
    public Slider progressBar;
    public Text progressValue;
    public Image imgIcon;
    public Button btnExchange;
}
