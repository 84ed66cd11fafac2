using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BelraVex
{
    /// <summary>
    /// GameObject helpers of the engine: creating and destroying objects, layers over a whole
    /// hierarchy, finding named children (bind points) and the renderers and bounds of a model.
    /// </summary>
    public static class UEGameObjectUtil
    {
        public static GameObject NewGameObject()
        {
            return new GameObject();
        }

        public static GameObject NewGameObject(string name)
        {
            return new GameObject(name);
        }

        public static GameObject NewGameObject(string name, params Type[] components)
        {
            return new GameObject(name, components);
        }

        public static Object Instantiate(Object original)
        {
            return Object.Instantiate(original);
        }

        /// <summary>
        /// Destroys now when immediate, otherwise at the end of the frame as Unity does.
        /// </summary>
        public static void Destroy(Object obj, bool immediate = false)
        {
            if (obj == null)
            {
                return;
            }
            if (immediate)
            {
                Object.DestroyImmediate(obj);
            }
            else
            {
                Object.Destroy(obj);
            }
        }

        /// <summary>
        /// Puts go and all of its children on the layer; inactive children too unless
        /// includeInactive is false.
        /// </summary>
        public static void SetLayer(GameObject go, int layer, bool includeInactive = true)
        {
            if (go == null)
            {
                return;
            }
            Transform[] all = go.GetComponentsInChildren<Transform>(includeInactive);
            for (int i = 0; i < all.Length; ++i)
            {
                all[i].gameObject.layer = layer;
            }
        }

        public static void impGameObjectlayer(GameObject go, int layer)
        {
            SetLayer(go, layer, true);
        }

        /// <summary>
        /// The first transform named name in go's hierarchy (go itself included), or null.
        /// </summary>
        public static Transform GetGameObjectTransform(GameObject go, string name)
        {
            if (go == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            Transform[] all = go.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < all.Length; ++i)
            {
                if (all[i].name == name)
                {
                    return all[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Bind points are named children of the model.
        /// </summary>
        public static Transform GetBindPoint(GameObject go, string name)
        {
            return GetGameObjectTransform(go, name);
        }

        public static List<Renderer> GetGameObjectRenderer(GameObject go)
        {
            List<Renderer> list = new List<Renderer>();
            if (go == null)
            {
                return list;
            }
            list.AddRange(go.GetComponentsInChildren<Renderer>());
            return list;
        }

        /// <summary>
        /// The box around all renderers of go, in world space; cleared when there is none.
        /// </summary>
        public static void GetGameObjectAABB(GameObject go, ref AABB aabb)
        {
            if (aabb == null)
            {
                aabb = new AABB();
            }
            aabb.Clear();
            if (go == null)
            {
                return;
            }
            Renderer[] renders = go.GetComponentsInChildren<Renderer>();
            if (renders.Length == 0)
            {
                return;
            }
            for (int i = 0; i < renders.Length; ++i)
            {
                Bounds b = renders[i].bounds;
                aabb.AddVertex(b.min);
                aabb.AddVertex(b.max);
            }
            aabb.CompleteCenterExts();
        }
    }
}
