using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Outline from copies offset over a grid of (2x+1) by (2y+1) points filling the effectDistance box.
/// </summary>
public class BoxOutline : ModifiedShadow
{
    [SerializeField]
    private int m_halfSampleCountX = 1;
    [SerializeField]
    private int m_halfSampleCountY = 1;

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        int newVerticesCount = verts.Count * (m_halfSampleCountX * 2 + 1) * (m_halfSampleCountY * 2 + 1);
        if (verts.Capacity < newVerticesCount)
        {
            verts.Capacity = newVerticesCount;
        }

        int start = 0;
        int end = verts.Count;
        float dx = effectDistance.x / m_halfSampleCountX;
        float dy = effectDistance.y / m_halfSampleCountY;
        for (int x = -m_halfSampleCountX; x <= m_halfSampleCountX; x++)
        {
            for (int y = -m_halfSampleCountY; y <= m_halfSampleCountY; y++)
            {
                // The centre is the glyph itself; as in Outline8 the unshaded glyphs stay last and draw on top.
                if (x == 0 && y == 0)
                {
                    continue;
                }

                int last = start + end;
                ApplyShadow(verts, effectColor, start, last, dx * x, dy * y);
                start = last;
            }
        }
    }
}
