/*
 * Each physics step, resists body roll between a left and a right wheel. It measures how far each
 * wheel's suspension is extended, then applies equal and opposite vertical forces at the two
 * wheels, scaled by the difference. A wheel gets its force only while it touches the ground.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour
{
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    public float AntiRoll = 5000.0f;
 
    void FixedUpdate()
    {
        WheelHit Hit = new WheelHit();

        // 1.0 means fully extended; an airborne wheel keeps this value.
        float travelL = 1.0f;
        float travelR = 1.0f;
 
        bool groundedL = WheelL.GetGroundHit(out Hit);
        if(groundedL)
        {
            // Ground depth below the wheel centre, minus the radius, over suspension distance: 0
            // is fully compressed.
            travelL = (-WheelL.transform.InverseTransformPoint(Hit.point).y - WheelL.radius) / WheelL.suspensionDistance;
        }

        bool groundedR = WheelR.GetGroundHit(out Hit);
        if(groundedR)
        {
            travelR = (-WheelR.transform.InverseTransformPoint(Hit.point).y - WheelR.radius) / WheelR.suspensionDistance;
        }

        // Example: travelL 0.2 and travelR 0.6 give -2000, so the left wheel is pushed up by 2000
        // and the right wheel down by 2000.
        float antiRollForce = (travelL - travelR) * AntiRoll;

        if(groundedL)
        {
            rigidbody.AddForceAtPosition(WheelL.transform.up * -antiRollForce, 
                                         WheelL.transform.position); 
        }
        if(groundedR)
        {
            rigidbody.AddForceAtPosition(WheelR.transform.up * antiRollForce, 
                                         WheelR.transform.position); 
        }
    }
}
