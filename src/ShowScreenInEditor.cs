/*
 * Declares a colour, a screen size defaulting to 1024 by 768, corner points and a camera, and no
 * methods.
 */
using UnityEngine;

public class ShowScreenInEditor : MonoBehaviour
{
    public Color _screenColor = Color.black;
    public Vector2 _ScreenSize = new Vector2(1024,768);
    private Vector3 _minPointScreen;
    private Vector3 _maxPointScreen;

    private Camera _uiCamera;
}
