/*
 * Hides the listed effect objects on enable and activates all of them once time seconds have
 * accumulated.
 */
using UnityEngine;

/// <summary>
/// 延迟播放特效
/// </summary>
public class DelayPlayEffect : MonoBehaviour 
{
	public float time;
	public GameObject[] effects;
	
	private float counter;
	
	void Update () 
	{
		if(effects == null)
			return;
		
		if (counter < time)
		{
			counter += Time.deltaTime;
			if(counter >= time)
			{  
                for (int i = 0; i < effects.Length; ++i )
                {
					if (effects[i] != null)
					{
						effects[i].SetActive(true);
					}
                }
			}
		}
	}
	
	void OnEnable()
	{
		// Starting just below zero lets time = 0 still fire. The first Update adds deltaTime and
		// reaches the threshold, whereas a start of 0 would fail the counter < time test.
		counter = -Mathf.Epsilon;        
		
		if(effects != null)
		{
			for (int i = 0; i < effects.Length; ++i)
	        {
				if(effects[i] != null)
				{
					effects[i].SetActive(false);
				}
	        }
		}
	}
	
	void OnDisable()
	{		
	}
}
