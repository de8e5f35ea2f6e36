/*
 * Outlines a UI graphic with eight shadow copies, one at each edge and corner neighbour of a 3 by
 * 3 grid scaled by effectDistance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Outline8 : ModifiedShadow
{
    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // Eight copies plus the original.
        int newVerticesCount = verts.Count * 9;
        if (verts.Capacity < newVerticesCount)
        {
            verts.Capacity = newVerticesCount;
        }

        int start = 0;
        int end = verts.Count;
        for (int x = -1; x <= 1; ++x)
        {
            for (int y = -1; y <= 1; ++y)
            {
                if (x == 0 && y == 0)
                {
                    continue;
                }

                int last = start + end;
                // With effectDistance (1, -1) the first copy lands at (-1, 1). Offsets stay
                // relative to the original because each pass shifts only the block that the
                // previous pass appended.
                ApplyShadow(verts, effectColor, start, last, effectDistance.x * x, effectDistance.y * y);
                start = last;
            }
        }
    }
}
