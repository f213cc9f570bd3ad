/*
 * Flood-fills the board in GameManager.StarList to collect a connected group of same-coloured
 * blocks. The class is a lazily created singleton with no state of its own.
 */
using System.Collections.Generic;

public class StarDataManager
{
    private static StarDataManager instance;

    public static StarDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new StarDataManager();
        }
        return instance;
    }

    /// <summary>
    /// The star and every block of its colour joined to it up, down, left or right.
    /// </summary>
    public List<Star> getBlocksInSameColor(Star star)
    {
        Star[,] stars = GameManager.GetInstance().StarList;
        List<Star> blocks = new List<Star>();
        blocks.Add(star);
        // blocks is also the visit queue: the loop keeps running while blocks are appended, so
        // each found block's neighbours are checked in turn, and Contains keeps duplicates out. A
        // lone block returns a list holding only itself.
        for (int i = 0; i < blocks.Count; i++)
        {
            int[,] around = { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 } };
            for (int k = 0; k < 4; k++)
            {
                int row = blocks[i].row + around[k, 0];
                int col = blocks[i].col + around[k, 1];
                // Neighbours outside the grid are skipped, and empty cells hold null.
                if (row < 0 || col < 0 || row >= stars.GetLength(0) || col >= stars.GetLength(1))
                {
                    continue;
                }
                Star next = stars[row, col];
                if (next != null && next.color == star.color && !blocks.Contains(next))
                {
                    blocks.Add(next);
                }
            }
        }
        return blocks;
    }
}
