/*
 * Holds back Animation and Animator playback for _delayTime seconds after each activation.
 * OnEnable collects the components, from this object only or from its children too, disables them
 * and records the start time. Update re-enables every collected component once the delay has
 * passed, then does nothing until the next OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

public class DelayPlayAnimation : MonoBehaviour
{
	public float _delayTime;
	public bool _includeChildren;
	
	private List<Animation> _animation;
	private List<Animator> _animator;
	private float _startTime;
	private bool _isPlayed;
	
	void OnEnable()
	{
		// Reset on every enable, so the delay restarts each time the object is activated.
		_isPlayed = false;
		DelayAnimation();
	}
	
	void DelayAnimation()
	{	
		if( _includeChildren )
		{
			_animation = new List<Animation>(gameObject.GetComponentsInChildren<Animation>());
			_animator = new List<Animator>(gameObject.GetComponentsInChildren<Animator>());
		}
		else
		{
			_animation = new List<Animation>();
			// Without an Animation component this adds null, which stays in the list and is
			// skipped by the null checks.
			_animation.Add(animation);
			
			_animator = new List<Animator>();
			_animator.Add(gameObject.GetComponent<Animator>());
		}
		
		if(_animation != null && _animation.Count > 0)
		{
			for(int i=0; i<_animation.Count; ++i)
			{
				Animation ani = _animation[i];
				if(ani != null)
				{
					ani.enabled = false;
				}
			}
		}
		
		if(_animator != null && _animator.Count>0)
		{
			for(int i=0; i<_animator.Count; ++i)
			{
				Animator ani = _animator[i];
				if(ani != null)
				{
					ani.enabled = false;
				}
			}
		}
		
		_startTime = Time.time;
	}
	
	void Update()
	{
		if( !_isPlayed && Time.time - _startTime >= _delayTime )
		{
			if(_animation != null && _animation.Count > 0 )
			{
				for(int i=0; i<_animation.Count; ++i)
				{
					Animation ani = _animation[i];
					if(ani != null)
					{
						ani.enabled = true;
					}
				}
			}
			
			if(_animator != null && _animator.Count > 0)
			{
				for(int i=0; i<_animator.Count; ++i)
				{
					Animator ani = _animator[i];
					if(ani != null)
					{
						ani.enabled = true;
					}
				}				
			}

			_isPlayed = true;	
		}
	}
}
