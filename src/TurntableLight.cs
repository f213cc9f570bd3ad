using UnityEngine;
using UnityEngine.UI;

public class TurntableLight : MonoBehaviour
{
    public enum enumLightColor {
        w,
        y,
        r
    }

    public Sprite lightWS;
    public Sprite lightYS;
    public Sprite lightRS;

    /// <summary>
    /// Picks this object's Image sprite by the int values of enumLightColor: 0 gives lightWS, 1
    /// gives lightYS and 2 gives lightRS. Any other value leaves the sprite unchanged. The Image
    /// component must be on the same object.
    /// </summary>
    public void ShowColor(int n)
    {
        Image m_light = GetComponent<Image>();
        switch (n)
        {
            case (int)enumLightColor.w:
                m_light.sprite = lightWS;
                break;
            case (int)enumLightColor.y:
                m_light.sprite = lightYS;
                break;
            case (int)enumLightColor.r:
                m_light.sprite = lightRS;
                break;
            default:
                break;
        }
    }
}
