using UnityEngine;
using BelraVex;

/// <summary>
/// A grass clump whose mesh the scene merges with the other clumps of the same material.
/// </summary>
public class UEScnSkillAffectedGrass : UEScnSkillAffectedObjBase
{
    public Mesh GetMesh()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        return filter != null ? filter.sharedMesh : null;
    }

    public override Material GetMaterial()
    {
        Renderer render = GetComponent<Renderer>();
        return render != null ? render.sharedMaterial : null;
    }
}
