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
		Disconnected = 19
	}

	public enum NetworkConnectionError
	{
		NoError = 0
	}

	public enum MasterServerEvent
	{
		RegistrationFailedGameName = 0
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
