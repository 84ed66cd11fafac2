/*
 * Orbits the target around Center at radius R by turning its rotation about z and placing it along
 * its rotated up vector.
 */
using UnityEngine;

public class MoveAlongCircle : MoveAlongBase
{
    public float R;
    public Vector3 Center;

    public MoveAlongCircle()
    {
    }

    public override void Reset()
    {
        base.Reset();
    }

    protected override void ApplyDelta(float delta)
    {
        // Converts seconds to degrees, so a speed of 1 turns 360 degrees per second, one full
        // orbit.
        delta *= 360f;
        Quaternion deltaQuat = Quaternion.Euler(-Vector3.forward * GetSpeed() * delta);
  
        SetRotation(GetRotation() * deltaQuat);
        SetPosition(Center + GetRotation() * Vector3.up * R);
    }
}
