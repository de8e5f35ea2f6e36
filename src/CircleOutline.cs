/*
 * Draws an outline made of concentric rings of shadow copies of a UI graphic's mesh, working on
 * the triangle list that ModifiedShadow passes to ModifyVertices. Each ring has sampleIncrement
 * more copies than the ring inside it, and odd rings are turned by half a step so the copies on
 * neighbouring rings interleave.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CircleOutline : ModifiedShadow
{
    [SerializeField]
    private int m_circleCount = 2;
    /// <summary>
    /// Each setter clamps to a floor and marks the vertices dirty so the graphic rebuilds its mesh.
    /// </summary>
    public int circleCount { get { return m_circleCount; } set { m_circleCount = Mathf.Max(value, 1); if (graphic != null) graphic.SetVerticesDirty(); } }

    [SerializeField]
    private int m_firstSample = 4;
    public int firstSample { get { return m_firstSample; } set { m_firstSample = Mathf.Max(value, 2); if (graphic != null) graphic.SetVerticesDirty(); } }

    [SerializeField]
    private int m_sampleIncrement = 2;
    public int sampleIncrement { get { return m_sampleIncrement; } set { m_sampleIncrement = Mathf.Max(value, 1); if (graphic != null) graphic.SetVerticesDirty(); } }


    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // Sum of the per-ring sample counts as an arithmetic series. The product is always even,
        // so the division is exact. With the defaults 4, 2 and 2 rings: (8 + 2) * 2 / 2 = 10
        // copies.
        int totalSamples = ((m_firstSample * 2 + m_sampleIncrement * (m_circleCount - 1)) * m_circleCount / 2);
        // One block per copy plus the original, which is 11 times the input count with the
        // defaults.
        int newVerticesCount = verts.Count * (totalSamples + 1);

        if (verts.Capacity < newVerticesCount)
        {
            verts.Capacity = newVerticesCount;
        }

        int start = 0;
        int end = verts.Count;

        int samples = m_firstSample;
        // Ring radius grows in equal steps: with 2 rings and effectDistance (2, 2) the radii are 1
        // and 2. Unequal x and y give ellipses.
        float stepx = effectDistance.x / circleCount;
        float stepy = effectDistance.y / circleCount;

        for (int i = 1; i <= m_circleCount; i++)
        {
            float posx = stepx * i;
            float posy = stepy * i;

            float arc = Mathf.PI * 2 / samples;
            // Odd rings start half an arc ahead, so with 4 samples ring 1 starts at 45 degrees.
            float offset = (i % 2) * arc * 0.5f;
            for (int j = 0; j < samples; j++)
            {
                int last = start + end;
                // Unity's Shadow shifts the block [start, last) and appends unshifted copies after
                // it. The next pass therefore works on the fresh block, each offset is measured
                // from the original position, and the original mesh ends up last.
                ApplyShadow(verts, effectColor, start, last, posx * Mathf.Cos(offset), posy * Mathf.Sin(offset));
                start = last;
                offset += arc;
            }
            samples += m_sampleIncrement;
        }
    }
}
