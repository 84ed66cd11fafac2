/*
 * Shows a notice texture that, after an optional delay of _delayTime seconds, fades in over
 * _openTime, holds for _waitTime and fades out over _closeTime. It then switches the client state
 * to UPDATE, resets the resolution and destroys its own game object. OnCreate resets the timers,
 * hides the texture and, in full-screen mode, sizes it to fit the screen. Tick advances the timers
 * and sets the texture's alpha.
 */
using UnityEngine;

public class DlgHealthyGameNotice : DlgPanel
{
	public  UITexture _mainTex;
	public  float 	_delayTime;

	private float	_startTime;
	private float	_playTime;
	
	private bool	_setState;
	
	public	float 	_openTime = 0.5f;
	public	float 	_waitTime = 4.0f;
	public	float 	_closeTime = 0.5f;
	
	public	bool	isFullScreen;

	public override void OnCreate()
	{
		_startTime = 0;
		_playTime = 0;
		_setState = false;
		_mainTex.alpha = 0;

		Texture texture = _mainTex.mainTexture;

		if(texture != null && this.isFullScreen)
		{
			float width_scale = (float) UnityEngine.Screen.width / texture.width;
			float height_scale = (float) UnityEngine.Screen.height / texture.height;

			//那么对于不同的设备上，最终图片的宽高都会按等比缩放至fit整个屏幕。
			//因为如果不等比缩放，就会出现图片被拉扯变形。
			float scale = width_scale<height_scale?width_scale:height_scale;
			
			float rootscale = 1.0f;
			if(UIRoot.list!=null && UIRoot.list.Count>0)
				rootscale = UIRoot.list[0].pixelSizeAdjustment;

			// The smaller scale keeps the aspect ratio and fits the whole image on screen; e.g. a
			// 1920x1080 screen and a 1024x512 texture give scales 1.875 and about 2.11, so 1.875
			// is used, giving 1920x960 before the root pixel adjustment.
			_mainTex.SetDimensions((int)(texture.width * scale * rootscale), (int)(texture.height * scale  * rootscale));
		}
	}

	override protected void Tick()
	{
		base.Tick();

		if (_delayTime > 0 && _startTime < _delayTime)
		{
			_startTime += Time.deltaTime;
			return;
		}
		float value= 0.0f;
		
		_playTime += Time.deltaTime;
		
		if(_playTime <= _openTime)
		{
			value = _playTime/_openTime;
		}
		else if(_playTime > _openTime && _playTime <= _openTime+_waitTime)
		{
			value = 1.0f;
		}
		else if (_playTime > _openTime+_waitTime && _playTime <= _openTime + _waitTime + _closeTime)
		{
			// With the default times, at _playTime 4.75 this gives 1 - (4.75 - 4.5) / 0.5 = 0.5.
			value = 1.0f - (_playTime - (_openTime + _waitTime)) / _closeTime;
		}
		else
		{
			// Unity's Destroy takes effect at the end of the frame, so this flag makes sure the
			// state change runs only once.
			if(!_setState)
			{
				value = 0.0f;
				UEMainFrame.Get().SetClientState(UEMainFrame.CLIENT_STATE.UPDATE);
				UEMainFrame.SetUpResolution();
				_setState = true;
				Destroy(this.gameObject);
			}			
		}
		
		if(_mainTex!=null)
		{
			_mainTex.alpha = value;
		}
	}
}
