/*
 * Base for camera components: gives access to the owning UECamera and empty scene enter and leave
 * hooks.
 */
using UnityEngine;
namespace BelraVex
{
	public class UECameraComponent : UEBaseComponent
	{
		public UECameraComponent()
		{
		}

		internal UECamera UECamera
		{
			get { return Owner as UECamera; }
		}

		internal virtual void EnterScene()
		{
		}
		
		internal virtual void LeaveScene()
		{ 
		}
	}
}
