/*
 * Static helpers for Unity GameObjects used with NGUI: attaching children with a reset transform,
 * finding, adding and removing components across a hierarchy, and thin wrappers that pass
 * instantiation and destruction to UEGameObjectUtil. GetComponentsInChildren is the core search,
 * and GetComponent, GetComponentInChildren, GetComponentInChildrenByName,
 * RemoveComponentsInChildren and FindInParents all filter its result, so its null-versus-array
 * behaviour carries into them. CreateChild clones through the Instantiate wrapper and then places
 * the clone with SetChildIdentity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public static class UEMonoTools
{
    /// <summary>
    /// Unity layers of the UI cameras (DlgRoot.GetLayerByCamLayer). The project's layer table is
    /// not in the code: 2D uses Unity's own "UI" layer, the others free layers clear of those the
    /// code names elsewhere (0, 9 and 13 models and scene, 11 head texts, 16 help-hint pictures).
    /// </summary>
    public const int LAYER_UI_2D = 5;
    public const int LAYER_UI_3D = 8;
    public const int LAYER_UI_3D_VIEWPORT = 10;
    public const int LAYER_UI_2D_TOP = 14;
    public const int LAYER_UI_3D_TOP = 15;

    /// <summary>
    /// Helper function that returns a component.
    /// If the game object doesn't have the component, it is added.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject target) where T : Component
    {
        // return null immediate when target is null
        if (target == null)
            return null;

        // Looks for an existing T first and adds one only when none is found; if AddComponent
        // still yields null, the error is logged and null is returned to the caller.
        T tComponent = target.GetComponent<T>();

        if (tComponent == null)
        {
            tComponent = target.AddComponent<T>();

            if (tComponent == null)
            {
                BelraVex.UELogMan.LogError("Failed to add component on \"" + target.name + "\" : " + typeof(T), BelraVex.LoggerFile.LF_DEFAULT);
            }
        }
        return tComponent;
    }

    static public void DestroyAllChildren(GameObject parent, bool includeParent = false)
    {
        // parent == null ?
        if (parent == null)
            return;

        // Destroy all children
        while (parent.transform.childCount != 0)
        {
            // childCount is re-read on every step of this loop, and the outer while starts another
            // pass whenever children remain, so the method returns only once the parent reports no
            // children.
            for (int i = 0; i < parent.transform.childCount; ++i)
                NGUITools.Destroy(parent.transform.GetChild(i).gameObject);
        }
        // Destroy parent
        if (includeParent)
            NGUITools.Destroy(parent);
    }

    static public GameObject CreateChild(GameObject parent, GameObject childPrefab)
    {
        // The clone is made through the Instantiate wrapper, then reparented under parent with an
        // identity local transform and the parent's layer.
        GameObject go = Instantiate(childPrefab) as GameObject;

        SetChildIdentity(parent, go);

        return go;
    }

    static public void SetChildIdentity(GameObject parent, GameObject child, bool changeLayer = true)
    {
        // child == null ?
        if (child == null)
            return;

        // With a parent, the child keeps no offset: it sits at the parent's origin with no
        // rotation and unit scale, and changeLayer copies the parent's layer through
        // NGUITools.SetLayer.
        if (parent != null)
        {
            Transform t = child.transform;

            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;

            if (changeLayer)
                NGUITools.SetLayer(child, parent.layer);
        }
        else
        {
            // With no parent, the child is moved to the scene root and reset in world space; its
            // layer is left as it was.
            Transform t = child.transform;

            t.parent = null;
            t.position = Vector3.zero;
            t.rotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }

    public static void ExchangePosition(GameObject a, GameObject b)
    {
        Vector3 p = a.transform.position;
        a.transform.position = b.transform.position;
        b.transform.position = p;
    }
    
    static public T[] GetComponentsInChildren<T>(GameObject parent, bool includeInactive = false, bool includeParent = true) where T : Component
    {
        T[] components = null;

        T[] find = parent.GetComponentsInChildren<T>(includeInactive);

        if (includeParent)
            components = find;
        else if (find != null)
        {
            // With includeParent false, the parent's own components are dropped. Example: T on
            // parent and on one child gives two results and returns a one-element array; T only on
            // parent, or nowhere, leaves components null rather than an empty array.
            if (find.Length == 1 && find[0].gameObject != parent)
                components = find;
            else if (find.Length > 1)
            {
                List<T> tempFind = new List<T>();

                for (int i = 0; i < find.Length; i++)
                {
                    if (find[i].gameObject == parent)
                        continue;

                    tempFind.Add(find[i]);
                }

                components = tempFind.ToArray();
            }
        }

        return components;
    }

    static public T GetComponent<T>(GameObject parent, bool includeInactive = false) where T : Component
    {
        // Searches the whole subtree, then keeps only the first component sitting on parent
        // itself, so this is a lookup on parent alone; null when parent has no T.
        T[] find = UEMonoTools.GetComponentsInChildren<T>(parent, includeInactive);

        for (int i = 0; i < find.Length; i++)
        {
            if (find[i] != null && find[i].gameObject == parent)
            {
                return find[i];
            }
        }

        return null;
    }

    static public T GetComponentInChildren<T>(GameObject parent, bool includeInactive = false, bool includeParent = true) where T : Component
    {
        T[] find = UEMonoTools.GetComponentsInChildren<T>(parent, includeInactive, includeParent);
        if (find != null && find.Length > 0)
            return find[0];
        return null;
    }

    /// <summary>
    /// 获取父节点下某名称的子节点的某个类型的组件。
    /// </summary>
    static public T GetComponentInChildrenByName<T>(this GameObject parent, string name, bool includeInactive = false, bool showLog = false) where T : Component
    {
        // A null parent or an empty name returns null, logging only when showLog is set.
        if (parent == null)
        {
            if (showLog) BelraVex.UELogMan.LogError("parent == null", BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }
        if (string.IsNullOrEmpty(name))
        {
            if (showLog) BelraVex.UELogMan.LogError("string.IsNullOrEmpty(name)", BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }

        // 如果要查找的组件是父节点或其直接的子节点，则直接读取。

        Transform trc = parent.transform.FindChild(name);
        // FindChild found no node by that name or path, so every T under parent, excluding
        // parent's own, is scanned for a GameObject whose name matches exactly and
        // case-sensitively.
        if (trc == null)
        {
            T[] comps = UEMonoTools.GetComponentsInChildren<T>(parent, includeInactive, false);
            if (comps != null)
            {
                for (int i = 0; i < comps.Length; i++)
                {
                    if (comps[i] != null && comps[i].gameObject.name.Equals(name))
                        return comps[i];
                }
            }

            if (showLog)
                BelraVex.UELogMan.LogError("UI: " + parent.name + " does not have the element called " + name + " !", BelraVex.LoggerFile.LF_DEFAULT);
            return null;
        }
        else
        {
            // A node found by FindChild decides the result: if it lacks T, null comes back without
            // searching deeper nodes of the same name.
            T t = trc.GetComponent<T>();
            if (t == null)
            {
                if (showLog)
                    BelraVex.UELogMan.LogError("UI: " + name + " does not have the component!", BelraVex.LoggerFile.LF_DEFAULT);
                return null;
            }
            return t;
        }
    }

    /// <summary>
    /// 移除指定组件。
    /// </summary>
    static public void RemoveComponents<T>(GameObject target) where T : Component
    {
        if(target == null) return;
        T[] comps = target.GetComponents<T>();
        if (comps != null && comps.Length >0)
        {
            for (int i = 0; i < comps.Length; i++)
            {
                // Transform is skipped because Unity does not allow destroying a GameObject's
                // Transform; every other match goes through the non-immediate Destroy wrapper.
                if (comps[i] is Transform)
                    continue;
                UEMonoTools.Destroy(comps[i]);
            }
        }
    }

    static public UnityEngine.Object Instantiate(UnityEngine.Object original)
    {
        return UEGameObjectUtil.Instantiate(original);
    }

    static public GameObject NewGameObject()
    {
        return UEGameObjectUtil.NewGameObject();
    }
    static public GameObject NewGameObject(string name)
    {
        return UEGameObjectUtil.NewGameObject(name);
    }
    static public GameObject NewGameObject(string name, params Type[] components)
    {
        return UEGameObjectUtil.NewGameObject(name, components);
    }

    static public void Destroy(UnityEngine.Object obj, bool immediate = false)
    {
        UEGameObjectUtil.Destroy(obj, immediate);
    }

    static public void RemoveComponentsInChildren<T>(GameObject parent, bool includeInactive = false, bool includeParent = true) where T : Component
    {
        // Uses the same filter as GetComponentsInChildren, so includeParent false leaves the
        // parent's own T in place, and a null search result makes this a no-op.
        T[] find = UEMonoTools.GetComponentsInChildren<T>(parent, includeInactive, includeParent);
        if (find != null && find.Length > 0)
        {
            for (int i = 0; i < find.Length; i++)
            {
                UEMonoTools.Destroy(find[i]);
            }
        }
    }

    static public T FindInParents<T>(GameObject go, bool includeInactive = false) where T : Component
    {
        if (go == null) return null;
        // Checks go first, then each ancestor in turn, returning the nearest match; each step runs
        // GetComponent, which searches that object's whole subtree before keeping the object's own
        // component.
        T comp = UEMonoTools.GetComponent<T>(go, includeInactive);

        if (comp == null)
        {
            Transform t = go.transform.parent;
            while (t != null && comp == null)
            {
                comp = UEMonoTools.GetComponent<T>(t.gameObject, includeInactive);
                t = t.parent;
            }
        }
        return comp;
    }

    public static bool IsChild(Transform parent, Transform child)
    {
        if (parent == null || child == null)
            return false;

        // Walks up child's parent chain; a transform counts as its own child, so IsChild(t, t) is
        // true, and a null parent or child gives false.
        while (child != null)
        {
            if (child == parent)
                return true;
            child = child.parent;
        }
        return false;
    }

}
