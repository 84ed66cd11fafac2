using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using BelraVex;

/// <summary>
/// UI helpers shared by the dialogs: tween groups, UI assets through the game's resource manager,
/// sprites, screen positions and screenshots.
/// Tween groups: every UITweener carries a tweenGroup number; the helpers act on the tweens of one
/// group under an object (-1 is the default group of grid cells, 0 the open/close group of panels).
/// </summary>
public static class UEUITools
{
    #region tween
    /// <summary>
    /// Tweeners of the group under go (go included); includeInactive also takes those on inactive
    /// children.
    /// </summary>
    private static List<UITweener> GetGroupTweens(GameObject go, int tweenGroupID, bool includeInactive)
    {
        List<UITweener> ret = new List<UITweener>();
        if (go == null)
        {
            return ret;
        }

        UITweener[] tweens = UEMonoTools.GetComponentsInChildren<UITweener>(go, includeInactive, true);
        if (tweens != null)
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i] != null && tweens[i].tweenGroup == tweenGroupID)
                {
                    ret.Add(tweens[i]);
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Finish hooks added for a callback, by tweener, so that a replay replaces the old hook instead
    /// of piling up another.
    /// </summary>
    private static Dictionary<UITweener, EventDelegate> msFinishHooks = new Dictionary<UITweener, EventDelegate>();

    /// <summary>
    /// Plays the group forward or backward from where each tween stands. Returns false when the
    /// group has no tween under go, so the caller can finish at once.
    /// </summary>
    public static bool PlayTween(GameObject go, int tweenGroupID, bool playForward = true, bool includeInactive = true)
    {
        return PlayTween(go, tweenGroupID, playForward, null, null, includeInactive);
    }

    /// <summary>
    /// Plays the group under the component's object. callback names a method of that object, sent
    /// once (SendMessage) when the last tween of the group finishes.
    /// </summary>
    public static bool PlayTween(Component parent, int tweenGroupID, bool playForward = true, string callback = null, bool includeInactive = true)
    {
        if (parent == null)
        {
            return false;
        }
        return PlayTween(parent.gameObject, tweenGroupID, playForward, parent.gameObject, callback, includeInactive);
    }

    private static bool PlayTween(GameObject go, int tweenGroupID, bool playForward, GameObject receiver, string callback, bool includeInactive)
    {
        List<UITweener> tweens = GetGroupTweens(go, tweenGroupID, includeInactive);
        if (tweens.Count == 0)
        {
            return false;
        }

        // The callback hangs on the tween that ends last.
        UITweener last = null;
        float lastEnd = -1f;
        for (int i = 0; i < tweens.Count; i++)
        {
            UITweener tw = tweens[i];
            EventDelegate oldHook;
            if (msFinishHooks.TryGetValue(tw, out oldHook))
            {
                tw.onFinished.Remove(oldHook);
                msFinishHooks.Remove(tw);
            }

            float end = tw.delay + tw.duration;
            if (end > lastEnd)
            {
                lastEnd = end;
                last = tw;
            }
        }

        if (last != null && receiver != null && !string.IsNullOrEmpty(callback))
        {
            bool sent = false;
            EventDelegate hook = new EventDelegate(delegate()
            {
                if (sent)
                {
                    return;
                }
                sent = true;
                if (receiver != null)
                {
                    receiver.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
                }
            });
            last.onFinished.Add(hook);
            msFinishHooks[last] = hook;
        }

        for (int i = 0; i < tweens.Count; i++)
        {
            tweens[i].Play(playForward);
        }
        return true;
    }

    /// <summary>
    /// Stops the group and puts it back at the start of a play in that direction: factor 0 for
    /// forward, the end for backward.
    /// </summary>
    public static void ResetTween(GameObject go, int tweenGroupID = -1, bool playForward = true, bool includeInactive = true)
    {
        List<UITweener> tweens = GetGroupTweens(go, tweenGroupID, includeInactive);
        for (int i = 0; i < tweens.Count; i++)
        {
            UITweener tw = tweens[i];
            tw.Play(playForward);
            tw.ResetToBeginning();
            tw.enabled = false;
        }
    }

    public static void ResetTween(Component parent, int tweenGroupID = -1, bool playForward = true, bool includeInactive = true)
    {
        if (parent != null)
        {
            ResetTween(parent.gameObject, tweenGroupID, playForward, includeInactive);
        }
    }

    /// <summary>
    /// Stops the group where it stands.
    /// </summary>
    public static void StopTween(GameObject go, int tweenGroupID)
    {
        List<UITweener> tweens = GetGroupTweens(go, tweenGroupID, true);
        for (int i = 0; i < tweens.Count; i++)
        {
            tweens[i].enabled = false;
        }
    }

    /// <summary>
    /// Moves node along the cubic Bezier curve from begin to end with the two control points.
    /// </summary>
    public static void MoveOnRandomBezier(GameObject node, Vector3 begin, Vector3 end, Vector3 control1, Vector3 control2,
        float time, float delay = 0f, iTween.EaseType easeType = iTween.EaseType.linear)
    {
        if (node == null)
        {
            return;
        }

        const int SEGMENTS = 16;
        Vector3[] path = new Vector3[SEGMENTS + 1];
        for (int i = 0; i <= SEGMENTS; i++)
        {
            float t = (float)i / SEGMENTS;
            float u = 1f - t;
            path[i] = u * u * u * begin + 3f * u * u * t * control1 + 3f * u * t * t * control2 + t * t * t * end;
        }

        node.transform.position = begin;
        iTween.MoveTo(node, iTween.Hash("path", path, "time", time, "delay", delay, "easetype", easeType));
    }

    /// <summary>
    /// A three-point path from start to end that bends through a random point beside the straight
    /// line, for iTween's "path".
    /// </summary>
    public static Vector3[] RandomPoints(Vector3 start, Vector3 end)
    {
        Vector3 dir = end - start;
        Vector3 side = new Vector3(-dir.y, dir.x, 0f);
        Vector3 middle = start + dir * UnityEngine.Random.Range(0.3f, 0.7f) + side * UnityEngine.Random.Range(-0.5f, 0.5f);
        return new Vector3[] { start, middle, end };
    }
    #endregion

    #region asset
    /// <summary>
    /// Prefab of a dialog: from the resource manager (bundle path with '&amp;'), or, when
    /// fromBundle is false, from Resources ('/' path).
    /// </summary>
    public static GameObject GetPanelPrefab(string path, bool fromBundle)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        if (fromBundle)
        {
            return GetPrefab(path);
        }
        return Resources.Load(path) as GameObject;
    }

    /// <summary>
    /// Loaded at once through the resource manager; null when missing.
    /// </summary>
    public static GameObject GetPrefab(string path)
    {
        if (string.IsNullOrEmpty(path) || BelraVexRoot.ResMgr == null || !BelraVexRoot.ResMgr.HasAsset(path))
        {
            return null;
        }
        return BelraVexRoot.ResMgr.GetAsset(path) as GameObject;
    }

    /// <summary>
    /// Asks the resource manager for the asset; callback gets (path, asset) when it is there.
    /// </summary>
    public static bool GetAsset(string path, Action<string, object> callback)
    {
        if (string.IsNullOrEmpty(path) || BelraVexRoot.ResMgr == null)
        {
            return false;
        }
        return BelraVexRoot.ResMgr.GetAsset(path, callback);
    }

    /// <summary>
    /// Drops the callback given to GetAsset (a load still on its way will not call it) and
    /// releases the asset; removeInDic also forgets it in the manager.
    /// </summary>
    public static void ReleaseAsset(string path, Action<string, object> callback, bool removeInDic = false)
    {
        if (string.IsNullOrEmpty(path) || BelraVexRoot.ResMgr == null)
        {
            return;
        }
        if (callback != null)
        {
            BelraVexRoot.ResMgr.ReleaseAssetCallback(path, callback);
        }
        BelraVexRoot.ResMgr.ReleaseAsset(path, removeInDic);
    }

    public static IEnumerator LoadTextureFromUrl(string url, UITexture texture)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error) && texture != null)
        {
            texture.mainTexture = www.texture;
        }
    }
    #endregion

    #region sprite
    public static void SetSpriteName(UISprite sprite, string spriteName, bool snap = false)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = spriteName;
        if (snap)
        {
            SnapSprite(sprite, true);
        }
    }

    /// <summary>
    /// Gives the sprite its size in the atlas. keepShown also shows a sprite hidden before.
    /// </summary>
    public static void SnapSprite(UISprite sprite, bool keepShown = false)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.MakePixelPerfect();
        if (keepShown && !sprite.enabled)
        {
            sprite.enabled = true;
        }
    }

    public static void SnapTexure(UITexture texture)
    {
        if (texture != null)
        {
            texture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Animates the sprite through its frames: the sprite's name, then name_1, name_2, ... as long
    /// as the atlas holds them, one frame every deltaTime seconds.
    /// </summary>
    public static void MakeDynamicSprite(UISprite sprite, float deltaTime)
    {
        if (sprite == null || sprite.atlas == null || string.IsNullOrEmpty(sprite.spriteName))
        {
            return;
        }

        List<string> frames = new List<string>();
        string baseName = sprite.spriteName;
        frames.Add(baseName);
        for (int i = 1; sprite.atlas.GetSprite(baseName + "_" + i) != null; i++)
        {
            frames.Add(baseName + "_" + i);
        }

        UIChangeSpriteAnim anim = UEMonoTools.GetOrAddComponent<UIChangeSpriteAnim>(sprite.gameObject);
        anim._animSprite = sprite;
        anim._animSpriteNames = frames.ToArray();
        anim._ainmDeltaTime = deltaTime;
        anim._style = FrameAnimationBase.Style.Loop;
        anim.playAutomatically = true;
        anim.Reset();
        anim.enabled = frames.Count > 1;
    }

    public static void SetGameObjectGray(GameObject go, bool isGray)
    {
        if (go == null)
        {
            return;
        }
        UIWidget[] widgets = UEMonoTools.GetComponentsInChildren<UIWidget>(go, true, true);
        if (widgets != null)
        {
            for (int i = 0; i < widgets.Length; i++)
            {
                if (widgets[i] != null)
                {
                    widgets[i].SetGray(isGray);
                }
            }
        }
    }

    /// <summary>
    /// "r,g,b[,a]" with 0-255 parts, or hex "rrggbb[aa]" (a leading '#' is allowed); anything else is
    /// white.
    /// </summary>
    public static Color32 CovertStringToColor(string str)
    {
        Color32 white = new Color32(255, 255, 255, 255);
        if (string.IsNullOrEmpty(str))
        {
            return white;
        }
        str = str.Trim();

        if (str.Contains(","))
        {
            string[] parts = str.Split(',');
            byte[] values = new byte[] { 255, 255, 255, 255 };
            for (int i = 0; i < parts.Length && i < 4; i++)
            {
                int v;
                if (!int.TryParse(parts[i].Trim(), out v))
                {
                    return white;
                }
                values[i] = (byte)Mathf.Clamp(v, 0, 255);
            }
            return new Color32(values[0], values[1], values[2], values[3]);
        }

        if (str.StartsWith("#"))
        {
            str = str.Substring(1);
        }
        if (str.Length != 6 && str.Length != 8)
        {
            return white;
        }
        try
        {
            byte r = Convert.ToByte(str.Substring(0, 2), 16);
            byte g = Convert.ToByte(str.Substring(2, 2), 16);
            byte b = Convert.ToByte(str.Substring(4, 2), 16);
            byte a = str.Length == 8 ? Convert.ToByte(str.Substring(6, 2), 16) : (byte)255;
            return new Color32(r, g, b, a);
        }
        catch (FormatException)
        {
            return white;
        }
    }
    #endregion

    #region button
    public static void SetBtnsOnClickCallback(DlgButton[] btns, DlgButton.ButtonDelegate callback)
    {
        if (btns == null)
        {
            return;
        }
        for (int i = 0; i < btns.Length; i++)
        {
            if (btns[i] != null)
            {
                btns[i].SetOnClickCallback(callback);
            }
        }
    }
    #endregion

    #region text
    /// <summary>
    /// Path of the object from its root, "Root/Panel/Button".
    /// </summary>
    public static string GetHierarchy(GameObject go)
    {
        if (go == null)
        {
            return string.Empty;
        }
        string path = go.name;
        Transform t = go.transform.parent;
        while (t != null)
        {
            path = t.name + "/" + path;
            t = t.parent;
        }
        return path;
    }

    public static string RemoveNewLine(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        return text.Replace("\r", string.Empty).Replace("\n", string.Empty);
    }

    /// <summary>
    /// A text may hold one variant per platform as "android|ios"; the part of the running platform
    /// is returned, or the whole text when it has no '|'.
    /// </summary>
    public static string GetTextByPlatfrom(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        int index = text.IndexOf('|');
        if (index < 0)
        {
            return text;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return text.Substring(index + 1);
        }
        return text.Substring(0, index);
    }

    public static void CopyText(string text)
    {
        UEPlatform.UEPlatformUtil.Get().CopyTextToSystemClipboard(text);
    }
    #endregion

    #region screen
    /// <summary>
    /// Diagonal of the screen in inches; 0 when the device reports no dpi.
    /// </summary>
    public static float GetScreenSize()
    {
        float dpi = Screen.dpi;
        if (dpi <= 0f)
        {
            return 0f;
        }
        float w = Screen.width;
        float h = Screen.height;
        return Mathf.Sqrt(w * w + h * h) / dpi;
    }

    /// <summary>
    /// World position under a screen position, seen by the 2D UI camera.
    /// </summary>
    public static Vector3 GetWorldPos(Vector3 screenPos)
    {
        Camera cam = GetUICamera();
        if (cam == null)
        {
            return Vector3.zero;
        }
        Vector3 pos = cam.ScreenToWorldPoint(screenPos);
        pos.z = 0f;
        return pos;
    }

    /// <summary>
    /// Whether the screen position falls inside the rect's world corners.
    /// </summary>
    public static bool IsScreenPosOnUIRect(Vector2 screenPos, UIRect rect)
    {
        if (rect == null)
        {
            return false;
        }
        Vector3 world = GetWorldPos(screenPos);
        Vector3[] corners = rect.worldCorners;
        if (corners == null || corners.Length < 4)
        {
            return false;
        }
        float minX = Mathf.Min(corners[0].x, corners[2].x);
        float maxX = Mathf.Max(corners[0].x, corners[2].x);
        float minY = Mathf.Min(corners[0].y, corners[2].y);
        float maxY = Mathf.Max(corners[0].y, corners[2].y);
        return world.x >= minX && world.x <= maxX && world.y >= minY && world.y <= maxY;
    }

    private static Camera GetUICamera()
    {
        if (DlgRoot.Instance != null && DlgRoot.Instance.Camera2D != null)
        {
            return DlgRoot.Instance.Camera2D;
        }
        return UICamera.currentCamera;
    }

    /// <summary>
    /// Saves a JPG of the screen at UEWaterMark.GetScreenShotPathName(type): SST_FULL draws every
    /// camera, SST_MAINCAMERA the main camera only, SST_WATERMARK the main camera with the watermark
    /// overlays.
    /// </summary>
    public static void CaptureScreenByWay(UEConfig.ScreenShotType type)
    {
        List<Camera> cams = new List<Camera>();
        switch (type)
        {
            case UEConfig.ScreenShotType.SST_FULL:
                cams.AddRange(Camera.allCameras);
                cams.Sort(delegate(Camera a, Camera b) { return a.depth.CompareTo(b.depth); });
                break;
            case UEConfig.ScreenShotType.SST_MAINCAMERA:
                if (Camera.main != null)
                {
                    cams.Add(Camera.main);
                }
                break;
            case UEConfig.ScreenShotType.SST_WATERMARK:
                if (Camera.main != null)
                {
                    cams.Add(Camera.main);
                }
                Camera flex = UEWaterMark.GetCamera(UEWaterMarkType.WMT_FLEX);
                if (flex != null)
                {
                    cams.Add(flex);
                }
                Camera fix = UEWaterMark.GetCamera(UEWaterMarkType.WMT_FIXED);
                if (fix != null)
                {
                    cams.Add(fix);
                }
                break;
        }
        if (cams.Count == 0)
        {
            UELogMan.LogError("CaptureScreenByWay: no camera for " + type, LoggerFile.LF_DEFAULT);
            return;
        }

        int width = Screen.width;
        int height = Screen.height;
        RenderTexture rt = new RenderTexture(width, height, 24);
        for (int i = 0; i < cams.Count; i++)
        {
            RenderTexture old = cams[i].targetTexture;
            cams[i].targetTexture = rt;
            cams[i].Render();
            cams[i].targetTexture = old;
        }

        RenderTexture oldActive = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D shot = new Texture2D(width, height, TextureFormat.RGB24, false);
        shot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        shot.Apply();
        RenderTexture.active = oldActive;

        string path = UEWaterMark.GetScreenShotPathName(type);
        try
        {
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, shot.EncodeToJPG());
        }
        catch (Exception ex)
        {
            UELogMan.LogError("CaptureScreenByWay: " + ex.ToString(), LoggerFile.LF_DEFAULT);
        }

        UEMonoTools.Destroy(shot);
        UEMonoTools.Destroy(rt);
    }
    #endregion
}
