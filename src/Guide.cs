/*
 * Feeds a help overlay material with the centers and sizes of one or two target images. ShowHelp
 * turns each target's world corners into a canvas-space center and size and writes them, with the
 * help step number, to the material on this object's Image. The first target also goes to the
 * required EventPermeate component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(EventPermeate))]
public class Guide : MonoBehaviour
{
    /// <summary>
    /// 目标UI
    /// </summary>
    [HideInInspector]
    public Image target1;
    /// <summary>
    /// 目标UI
    /// </summary>
    [HideInInspector]
    public Image target2;

    Vector3[] corners = new Vector3[4];
    Material material;
    /// <summary>
    /// 圆的直径
    /// </summary>
    float diameter;

    float current;
    float yVelocity;

    /// <summary>
    /// Needs a scene object named Canvas. World corners come in Unity's order bottom-left,
    /// top-left, top-right, bottom-right, so corners 0 and 2 are diagonal. The first target's size
    /// is that diagonal divided by 4 and the second's is divided by 2; a diagonal of 141.4 canvas
    /// units gives 35.4 for the first.
    /// </summary>
    public void ShowHelp(int helpNum, Image t1, Image t2 = null)
    {
        this.target1 = t1;
        transform.GetComponent<EventPermeate>().target1 = target1.gameObject;
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        ((RectTransform)this.target1.transform).GetWorldCorners(corners);
        this.diameter = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[2])) / 4f;
        // The center is the midpoint of the world corners, converted below to the canvas's local
        // space.
        float x = corners[0].x + (corners[3].x - corners[0].x) / 2f;
        float y = corners[0].y + (corners[1].y - corners[0].y) / 2f;
        Vector3 center = new Vector3(x, y, 0f);
        Vector2 localCenter = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, center, canvas.GetComponent<Camera>(), out localCenter);
        center = new Vector4(localCenter.x, localCenter.y, 0f, 0f);
        this.material = GetComponent<Image>().material;
        this.material.SetVector("_Center", center);
        (canvas.transform as RectTransform).GetWorldCorners(corners);
        for (int i = 0; i < corners.Length; i++)
        {
            this.current = Mathf.Max(Vector3.Distance(WorldToCanvasPos(canvas, corners[i]), center), this.current);
        }
        this.material.SetFloat("_Silder", this.diameter);
        if (t2 != null)
        {
            this.target2 = t2;
            ((RectTransform)this.target2.transform).GetWorldCorners(corners);
            this.diameter = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[2])) / 2f;
            x = corners[0].x + (corners[3].x - corners[0].x) / 2f;
            y = corners[0].y + (corners[1].y - corners[0].y) / 2f;
            center = new Vector3(x, y, 0f);
            localCenter = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, center, canvas.GetComponent<Camera>(), out localCenter);
            center = new Vector4(localCenter.x, localCenter.y, 0f, 0f);
            this.material = GetComponent<Image>().material;
            this.material.SetVector("_Center2", center);
            (canvas.transform as RectTransform).GetWorldCorners(corners);
            for (int i = 0; i < corners.Length; i++)
            {
                this.current = Mathf.Max(Vector3.Distance(WorldToCanvasPos(canvas, corners[i]), center), this.current);
            }
            this.material.SetFloat("_Silder2", this.diameter);
        }
        this.material.SetInt("_Index", helpNum);
    }

    void Update()
    {
    }

    public void PlayAnimation()
    {
    }

    /// <summary>
    /// The world position is passed as a screen point, with any Camera found on the canvas object
    /// itself.
    /// </summary>
    private Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 result = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(), out result);
        return result;
    }
}
