/*
 * Replaces Shadow's own mesh step with a hook. ModifyMesh copies the graphic's mesh into a pooled
 * flat triangle list and passes it to ModifyVertices for subclasses to extend. It then rebuilds
 * the mesh from that list; the base hook leaves the list as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ModifiedShadow : Shadow
{
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        var output = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(output);

        ModifyVertices(output);

        // Clearing first stops the rebuilt triangles from being added beside the old ones.
        vh.Clear();
        vh.AddUIVertexTriangleStream(output);
        ListPool<UIVertex>.Release(output);
    }

    public virtual void ModifyVertices( List<UIVertex> verts)
    {
    }
}
