using UnityEngine;

/// <summary>
/// Keeps a looping rain effect centred on parent.
/// </summary>
public class UERain : MonoBehaviour 
{
    /// <summary>
    /// 包围盒父节点
    /// </summary>
    public Transform    parent;

    public GameObject  rain;

    /// <summary>
    /// 缓存下落速度,用来在更新下雨时候使用
    /// </summary>
    public float cachedFallingSpeed = 20f;

    /// <summary>
    /// 缓存区域高度，用来在更新下雨特效时使用
    /// </summary>
    public float cachedAreaHeight = 2f;

    /// <summary>
    /// 旋转速度
    /// </summary>
    public float rotateSpeed = 1f;

    // Use this for initialization
    void Start()
    {
        // Throws if there is no child named "Rain".
        rain = transform.Find("Rain").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (parent == null || rain == null)
        {
            return;
        }

        transform.position = parent.position;
        rain.transform.position -= Vector3.up * (Time.deltaTime * cachedFallingSpeed);
        rain.transform.Rotate(new Vector3(0.0f, Time.deltaTime * rotateSpeed, 0.0f));

        // The rain loops between cachedAreaHeight below the parent and twice that height above it.
        // With the defaults, that is 6 units at 20 per second, or 0.3 s per loop.
        if (transform.position.y - rain.transform.position.y > cachedAreaHeight)
        {
            rain.transform.position = transform.position + Vector3.up * cachedAreaHeight * 2;
        }
    }
}
