/*
 * A component on each decal prefab. It holds the label, the controller, the tweens, the random
 * movement ranges and the style arrays that BubbleText indexes by debuff. Play picks a random
 * start point and drift for the position tween, re-registers the finish callback, plays the main
 * tween group, and plays one extra tween group chosen by debuff.
 */
using System;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class UEDecal : MonoBehaviour
{
    public UILabel _label;
    public UI3DController _controller;
    public EventDelegate.Callback _onPlayFinish;
    public UIPlayTween _playTween;
    public TweenPosition _posTween;
    public int _maxX = 100;
    public int fromMinX;
    public int fromMaxX;
    public int fromMinY;
    public int fromMaxY;

    public int _minX;
    public int _minY= 30;
    public int _maxY = 50;

    public Vector3[] Offsets;
    public Vector4[] Colors;
    public Vector4[] Colors_GradientTop;
    public Vector4[] Colors_GradientBottom;
    public Vector4[] Colors_Effect;
    public UILabel.Effect[] Effect_Style;
   
    /// <summary>
    /// -1 means no variant. BubbleText sets 0, 1 or 2 for buff bubbles only.
    /// </summary>
    public Int32 debuff = -1;

    private void Awake()
    {
        // Needed because the decal is reused from a pool, so each Play must restart the tween from
        // its beginning.
        _playTween.resetOnPlay = true;
    }

    public void SetColor(Color color)
    {
        _label.color = color;
    }

    public void SetAlpha(float alpha)
    {
        _label.alpha = alpha;
    }

    public void SetContent(string content, Color color)
    {
        _label.text = content;
        _label.color = color;
    }

    public void SetScale(float scale)
    {
        _controller._scale = scale;
    }

    public virtual void Play()
    {
        // Integer Random.Range excludes the max, so fromX lies in [fromMinX, fromMaxX).
        int fromX = UnityEngine.Random.Range(fromMinX, fromMaxX);
        int fromY = UnityEngine.Random.Range(fromMinY, fromMaxY);
        int moveX = UnityEngine.Random.Range(_minX, _maxX);
        int moveY = UnityEngine.Random.Range(_minY, _maxY);

        if (_posTween != null)
        {
            _posTween.from.x = fromX;
            _posTween.from.y = fromY;

            // Debuff 0 drifts left and every other value drifts right; y always rises. Example:
            // fromX 10 and moveX 40 give to.x -30 for debuff 0 and 50 otherwise.
            if (debuff == 0)
                _posTween.to.x = fromX - moveX;
            else
                _posTween.to.x = fromX + moveX;

            _posTween.to.y = fromY + moveY;
        }        

        // Cleared before adding, so a reused decal does not fire its finish callback more than
        // once.
        _playTween.onFinished.Clear();

        EventDelegate del = new EventDelegate(_onPlayFinish);
        _playTween.onFinished.Add(del);
        _playTween.Play(true, false);

        //用动作进行特效展示
        if (debuff == 0)
        {
            // Debuff 0, 1 and 2 play tween groups 1, 2 and 3; -1 plays none.
            UEUITools.PlayTween(gameObject, 1, true, false);
        }
        else if (debuff == 1)
        {
            UEUITools.PlayTween(gameObject, 2, true, false);
        }
        else if (debuff == 2)
        {
            UEUITools.PlayTween(gameObject, 3, true, false);
        }
    }

    public void Destroy()
    {
        UEMonoTools.Destroy(gameObject, false);
    }

    public Vector3 GetLabelWorldPostion()
    {
        // Returns viewport coordinates, not world coordinates.
        return UEGlobal.GetCamera().WorldToViewportPoint(_label.transform.position);
    }

    public float GetLabelWidth()
    {
        return _label.width;
    }

    public float GetLabelHeight()
    {
        return _label.height;
    }

}
