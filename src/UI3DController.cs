using UnityEngine;

/// <summary>
/// Parent of UI drawn in the 3D world (head dialogs, floating bubbles): every frame it turns its
/// widgets to face the main camera and gives them the scale set in _scale.
/// </summary>
public class UI3DController : MonoBehaviour
{
    public float _scale = 1f;

    public void LateUpdate()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            transform.rotation = cam.transform.rotation;
        }
        transform.localScale = new Vector3(_scale, _scale, _scale);
    }
}
