using UnityEngine;

/// <summary>
/// Marks a scene mesh that receives the real-time shadow. While enabled it is listed in
/// UEShadowReceiverMan, which ShadowManager asks for the receivers near the host.
/// </summary>
public class UEShadowReceiver : MonoBehaviour
{
    private MeshFilter mMeshFilter;

    void OnEnable()
    {
        UEShadowReceiverMan.AddReceiver(this);
    }

    void OnDisable()
    {
        UEShadowReceiverMan.RemoveReceiver(this);
    }

    public Mesh GetMesh()
    {
        if (mMeshFilter == null)
        {
            mMeshFilter = GetComponent<MeshFilter>();
        }
        return mMeshFilter != null ? mMeshFilter.sharedMesh : null;
    }

    /// <summary>
    /// World bounds of the receiver: its renderer's, or a point at its position without one.
    /// </summary>
    public Bounds GetBounds()
    {
        Renderer render = GetComponent<Renderer>();
        if (render != null)
        {
            return render.bounds;
        }
        return new Bounds(transform.position, Vector3.zero);
    }
}
