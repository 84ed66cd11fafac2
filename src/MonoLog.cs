/*
 * Debug component that writes the GameObject's name and the callback name to the error log on
 * Awake, Start, OnEnable, OnDisable and OnDestroy. Every other Unity message handler here is
 * declared with an empty body, except OnRenderImage, which copies the image unchanged. Attaching
 * it to an object traces that object's creation, enabling, disabling and destruction in the log.
 */
using UnityEngine;

public class MonoLog : MonoBehaviour
{
    /// <summary>
    /// Logs through LogError, so these traces appear at error level. Each entry reads object name,
    /// an arrow, then the callback name.
    /// </summary>
    void ShowDebug(string methodName)
    {
        BelraVex.UELogMan.LogError(this.gameObject.name + "-->" + methodName, BelraVex.LoggerFile.LF_DEFAULT);
    }
    void Awake()
    {
        ShowDebug("Awake");
    }

    void Start()
    {
        ShowDebug("Start");
    }

    /// <summary>
    /// Empty handlers log nothing, yet Unity still calls them. OnRenderImage copies the image on
    /// unchanged, and Update or OnGUI add per-frame cost.
    /// </summary>
    void Update()
    {

    }

    void FixedUpdate()
    {
    }

    void LateUpdate()
    {
    }

    void OnAnimatorIK(int layerIndex)
    {
    }

    void OnAnimatorMove()
    {
    }

    void OnApplicationFocus(bool focus)
    {
    }

    void OnApplicationPause(bool pause)
    {
    }

    void OnApplicationQuit()
    {
    }

    void OnAudioFilterRead(float[] data, int channels)
    {
    }

    void OnBecameInvisible()
    {
    }

    void OnBecameVisible()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
    }

    void OnCollisionExit(Collision collision)
    {
    }

    void OnCollisionStay(Collision collisionInfo)
    {
    }

    void OnConnectedToServer()
    {
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
    }

    /// <summary>
    /// Unity calls OnDisable before OnDestroy, so a destroyed active object logs both entries in
    /// that order.
    /// </summary>
    void OnDestroy()
    {
        ShowDebug("OnDestroy");
    }

    void OnDisable()
    {
        ShowDebug("OnDisable");
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
    }

    void OnDrawGizmos()
    {
    }

    void OnDrawGizmosSelected()
    {
    }

    /// <summary>
    /// For an active object, Unity calls OnEnable after Awake and before Start.
    /// </summary>
    void OnEnable()
    {
        ShowDebug("OnEnable");
    }

    void OnFailedToConnect(NetworkConnectionError error)
    {
    }

    void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
    }

    void OnGUI()
    {
    }

    void OnJointBreak(float breakForce)
    {
    }

    void OnLevelWasLoaded(int level)
    {
    }

    void OnMasterServerEvent(MasterServerEvent msEvent)
    {
    }

    void OnMouseDown()
    {
    }

    void OnMouseDrag()
    {
    }

    void OnMouseEnter()
    {
    }

    void OnMouseExit()
    {
    }

    void OnMouseOver()
    {
    }

    void OnMouseUp()
    {
    }

    void OnMouseUpAsButton()
    {
    }

    void OnNetworkInstantiate(NetworkMessageInfo info)
    {
    }

    void OnParticleCollision(GameObject other)
    {
    }

    void OnPlayerConnected(NetworkPlayer player)
    {
    }

    void OnPlayerDisconnected(NetworkPlayer player)
    {
    }

    void OnPostRender()
    {
    }

    void OnPreCull()
    {
    }

    void OnPreRender()
    {
    }

    /// <summary>
    /// Unity calls this only on components attached to a camera. The blit passes the frame through
    /// unchanged.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination);
    }

    void OnRenderObject()
    {
    }

    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
    }

    void OnServerInitialized()
    {
    }

    void OnTriggerEnter(Collider other)
    {
    }

    void OnTriggerExit(Collider other)
    {
    }

    void OnTriggerStay(Collider other)
    {
    }

    void OnWillRenderObject()
    {
    }

    void Reset()
    {
    }
}
