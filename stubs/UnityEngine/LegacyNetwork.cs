// Stand-in for the Unity engine: the legacy networking and physics message types named in script message signatures
// (OnPlayerConnected, OnSerializeNetworkView, OnCollisionEnter, ...). Nothing sends these messages here.
namespace UnityEngine
{
	public struct NetworkPlayer
	{
	}

	public struct NetworkMessageInfo
	{
	}

	public enum NetworkDisconnection
	{
	}

	public enum NetworkConnectionError
	{
	}

	public enum MasterServerEvent
	{
	}

	public sealed class BitStream
	{
	}

	public class Collision
	{
	}

	public class ControllerColliderHit
	{
	}
}
