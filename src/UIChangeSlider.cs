/*
 * Drives a UISlider on target linearly from fromValue to toValue; t 0.5 over 0 to 1 gives 0.5.
 */
using UnityEngine;

/// <summary>
/// 将要带动一个进度条
/// </summary>
public class UIChangeSlider : UIChangeBase
{
    public float fromValue;

    public float toValue = 1;

    public override void ChangeTarget(float t)
    {

        UISlider slider = target.GetComponent<UISlider>();

        slider.value = t * (toValue - fromValue) + fromValue;
    }
}
