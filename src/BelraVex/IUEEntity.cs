/*
 * Declares a scene entity built around a Unity GameObject: transform state, visibility, layer,
 * physics, weight, shadow casting, a Load call, a resource status and a settable OnLoadResource
 * callback. Effects are added by name or onto a Transform and come back as long handles.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    public interface IUEEntity
    {
        void AddMeshCollider();
        /// <summary>
        /// The long returned by either AddEffect overload is the handle that RemoveEffect takes.
        /// </summary>
        long AddEffect(string name, string bd = "default", bool followbind = true);
        long AddEffect(string name, Transform tm);
        bool RemoveEffect(long id);
        void DebugShowAABBBox( bool showLine );

        MeshCollider MeshCollider
        {
            get;
        }


        GameObject GameObject
        {
            get;
        }

        string Name
        {
            get;
            set;
        }

        bool Load();

        long ID
        {
            get;
        }

        int Layer
        {
            get;
            set;
        }

        Vector3 Orientation
        {
            get;
            set;
        }

        Transform Parent
        {
            get;
            set;
        }

        Vector3 Position
        {
            get;
            set;
        }

        Quaternion Rotation
        {
            get;
            set;
        }

        Vector3 Scale
        {
            get;
            set;
        }

        bool Visible
        {
            get;
            set;
        }

        bool RendererVisible
        {
            get;
        }

        bool GlobalVisible
        {
            get;
        }

        bool EnablePhysics
        {
            get;
            set;
        }

        float Weight
        {
            get;
            set;
        }

        CastShadows CastShadows
        {
            get;
            set;
        }

        ResStatus ResStatus
        {
            get;
            set;
        }

        /// <summary>
        /// Because this is an Action property, assigning replaces the previous callback, while +=
        /// reads it, combines and writes it back.
        /// </summary>
        Action OnLoadResource
        {
            get;
            set;
        }

        void ShakeEntity();
    }

}
