/*
 * Holds references to one plate entry's name image, icon and number text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlateItem : MonoBehaviour
{
    public Image imgName;
    public Image imgIcon;
    public Text textNum;
}
