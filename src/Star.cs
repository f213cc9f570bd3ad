using UnityEngine;

/// <summary>
/// 方块：在网格中的行列与颜色
/// </summary>
public class Star : MonoBehaviour
{
    /// <summary>
    /// Cell size in the board's units.
    /// </summary>
    public const float SIZE = 108;

    public int row;
    public int col;
    /// <summary>
    /// 颜色 (set on each prefab)
    /// </summary>
    public int color;

    public void SetPos()
    {
        transform.localPosition = new Vector3(col * SIZE, row * SIZE);
    }

    /// <summary>
    /// Empties the block's cell, plays the clear sound and removes the block.
    /// </summary>
    public void Clear()
    {
        GameManager.GetInstance().StarList[row, col] = null;
        AudioCtrl.GetInstance().PlayClearAudio();
        Destroy(gameObject);
    }
}
