/*
 * Drives the "_dissoveFactor" float on this renderer's own material along a timeline measured from
 * Start. The timeline is a ramp over aniTime, a hold for delayTime, a reverse ramp over
 * playBackTime, and then the component disables itself.
 */
using UnityEngine;

public class DissoveAniSet : MonoBehaviour
{
	public float aniTime = 1.0f;
	public float delayTime = 1.0f;
	public float playBackTime = 1.0f;

	public bool isReverse;
	public bool isPlayBack;

	private Material material;
	private float startTime;

	void Start()
	{
		if(renderer == null)
		{
			enabled = false;
			return;
		}

		material = renderer.material;

		if(material == null)
		{
			enabled = false;
		}

		startTime = Time.time;
	}

	void Update()
	{
		int state = -1;

		float time = Time.time - startTime;

		// With all three times at 1: t=0.5 sets 0.5. t=1.5 holds 1 (0 if isReverse) only when
		// isPlayBack is set, otherwise the component stops. t=2.5 sets 1-0.5=0.5. Past 3 it stops.
		if(time <= aniTime)
		{
			state = 0;
		}
		else if(time <= aniTime + delayTime)
		{
			if(isPlayBack)
			{
				state = 1;
			}
			else
			{
				enabled = false;
			}
		}
		else if(time <= aniTime + delayTime + playBackTime)
		{
			state = 2;
		}
		else
		{
			enabled = false;
		}

		switch(state)
		{
		case 0:
			float factor = time / aniTime;
			
			if(isReverse)
			{
				factor = 1.0f - factor;
			}
			
			material.SetFloat("_dissoveFactor", factor);
			break;
		case 1:
			if(isReverse)
			{
				material.SetFloat("_dissoveFactor", 0.0f);
			}
			else
			{
				material.SetFloat("_dissoveFactor", 1.0f);
			}
			break;
		case 2:
			float backFactor = (time - aniTime - delayTime) / playBackTime;
			
			if(!isReverse)
			{
				backFactor = 1.0f - backFactor;
			}
			
			material.SetFloat("_dissoveFactor", backFactor);
			break;
		}				
	}
}
