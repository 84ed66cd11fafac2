// Stand-in for NGUI: TweenFillAmount (the game's own tween), changes the fill of its sprite from `from` to `to`.
using UnityEngine;

public class TweenFillAmount : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIBasicSprite sprite = GetComponent<UIBasicSprite>();
		if (sprite != null) sprite.fillAmount = Mathf.Lerp(from, to, factor);
	}
}
