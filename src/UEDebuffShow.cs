/*
 * A component that exposes an icon transform and two slider transforms, left and right.
 */
using UnityEngine;
using BelraVex;

public class UEDebuffShow : MonoBehaviour {

	public Transform icon;

	public Transform leftSlider;
	
	public Transform rightSlider;
}
