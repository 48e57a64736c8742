/*
 * Spins this object's transform clockwise about its local z axis, using a speed profile driven by
 * a per-frame state machine in Update. StartTurn or StartTurn2 resets the shared speed, timing and
 * state fields and raises one of two mutually exclusive mode flags. Speed ramps up in state 0,
 * holds for KeepTime in state 1 and ramps down in state 2. StartTurn then waits for a window ahead
 * of the target angle and stops once the target is passed, while StartTurn2 stops on reaching
 * MinSpeed. Either way, EndTurning clears both flags and fires OnEndTurning.
 */
using System;

using UnityEngine;


public class TurntableDrawBehaviour : MonoBehaviour
{
    public System.Action OnEndTurning;
    /// <summary>
    /// Lies 240 degrees before TargetAngle. Once slowed to MinSpeed, the wheel must enter the ±40
    /// degree window around this angle, bounded by the L and R fields below, before the final
    /// approach begins.
    /// </summary>
    private float VirtualStartAngle = 0f;
    private float LVirtualStartAngle = 0f;
    private float RVirtualStartAngle = 0f;
    private float TargetAngle = 0f;

    public float MaxSpeed = 12f;
    public float MinSpeed = 1f;
    public float SpeedUpTime = 1.5f;
    public float SpeedDownTime = 3f;
    public float KeepTime = 1f;

    public bool IsTurning = false;
    public bool IsTurning2 = false;

    /// <summary>
    /// Degrees per second, applied as a negative z rotation scaled by Time.deltaTime, so larger
    /// values turn clockwise faster.
    /// </summary>
    public float Speed = 0f;

    /// <summary>
    /// 0 accelerate, 1 hold, 2 decelerate, 3 final approach to TargetAngle (StartTurn only).
    /// </summary>
    public int TurningState = 0;

    private Transform trans = null;

    private void Awake()
    {
        this.trans = this.transform;
    }

    // Update is called once per frame
    private void Update()
    {
        if (IsTurning)
        {
            if (TurningState == 0)
            {
                // With MaxSpeed 720 and SpeedUpTime 1.5, speed grows by 480 per second and reaches
                // 720 after about 1.5 seconds.
                Speed += (MaxSpeed / SpeedUpTime) * Time.deltaTime;
                this.trans.Rotate(new Vector3(0f, 0f, -Speed * Time.deltaTime));
                if(Speed >= MaxSpeed)
                {
                    TurningState = 1;
                }
                return;
            }
            else if (TurningState == 1)
            {
                // Counts the field down in place, so each Start method must reload it.
                KeepTime -= Time.deltaTime;
                this.trans.Rotate(new Vector3(0f, 0f, -Speed * Time.deltaTime));
                if (KeepTime <= 0)
                {
                    TurningState = 2;
                }
                return;
            }
            else if (TurningState == 2)
            {
                if (Speed > MinSpeed)
                {
                    Speed -= (MaxSpeed / SpeedDownTime) * Time.deltaTime;
                    if(Speed < MinSpeed)
                    {
                        Speed = MinSpeed;
                    }
                }
                this.trans.Rotate(new Vector3(0f, 0f, -Speed * Time.deltaTime));
                if(Speed <= MinSpeed)
                {
                    var curAngle = this.GetClockwiseAngle();
                    // IsBetween handles a window that wraps past 0, such as 340 to 60.
                    if (this.IsBetween(curAngle, LVirtualStartAngle, RVirtualStartAngle))
                    {
                        TurningState = 3;
                    }
                }
                return;
            }
            else
            {
                // Keeps slowing from MinSpeed but never below 60 degrees per second, so the wheel
                // cannot stall before reaching the target.
                Speed -= (MaxSpeed / SpeedDownTime) * Time.deltaTime;
                if(Speed < 60f)
                {
                    Speed = 60f;
                }
                var curAngle = this.GetClockwiseAngle();
                this.trans.Rotate(new Vector3(0f, 0f, -Speed * Time.deltaTime));
                var newAngle = this.GetClockwiseAngle();
                // The clockwise angle grows as the wheel turns, so a target between the angles
                // read before and after this frame's rotation was crossed this frame.
                if (this.IsBetween(TargetAngle, curAngle, newAngle))
                {
                    this.EndTurning();
                }
            }
        }

        if (IsTurning2)
        {
            if (TurningState == 0)
            {
                Speed += (MaxSpeed / SpeedUpTime) * Time.deltaTime;
                this.trans.Rotate(new Vector3(0f, 0f, -Speed * Time.deltaTime));
                if (Speed >= MaxSpeed)
                {
                    TurningState = 1;
                }
            }
            else if (TurningState == 1)
            {
                KeepTime -= Time.deltaTime;
                this.trans.Rotate(new Vector3(0f, 0f, -Speed * Time.deltaTime));
                if (KeepTime <= 0)
                {
                    TurningState = 2;
                }
            }
            else if (TurningState == 2)
            {
                // Stops as soon as MinSpeed is reached, with no target angle involved.
                if (Speed > 0f)
                {
                    Speed -= (MaxSpeed / SpeedDownTime) * Time.deltaTime;
                    if (Speed < MinSpeed)
                    {
                        Speed = MinSpeed;
                    }
                }
                this.trans.Rotate(new Vector3(0f, 0f, -Speed * Time.deltaTime));
                if(Speed <= MinSpeed)
                {
                    this.EndTurning();
                }
            }
        }
    }

    /// <summary>
    /// Uses an inclusive range. When end &lt; start the range wraps through 0, so start 350 and end
    /// 10 accept 5.
    /// </summary>
    bool IsBetween(float angle, float start, float end)
    {
        if (end < start)
        {
            if ((angle >= 0 && angle <= end) || (angle >= start && angle <= 360))
            {
                return true;
            }
            return false;
        }
        else
        {
            if (angle >= start && angle <= end)
            {
                return true;
            }
            return false;
        }
    }

    private void EndTurning()
    {
        this.IsTurning = false;
        this.IsTurning2 = false;
        if (this.OnEndTurning != null)
        {
            this.OnEndTurning();
        }
    }

    public int GetClockwiseAngle()
    {
        // Truncates z to whole degrees. For z = 90 the loops give -270, which is negated to 270,
        // the clockwise angle. For z = 0 the result is 0.
        var angle = (int)this.trans.localEulerAngles.z;
        while (angle <= -360)
        {
            angle += 360;
        }
        while (angle > 0)
        {
            angle -= 360;
        }
        angle = -angle;
        return angle;
    }

    public void StartTurn2(
        float maxSpeed = 720f,
        float minSpeed = 300f,
        float speedUpTime = 2f,
        float speedDownTime = 3f,
        float keepTime = 2f
        )
    {
        // Ignored while either mode is running, so a spin cannot be restarted midway.
        if (this.IsTurning || this.IsTurning2)
        {
            return;
        }

        TurningState = 0;
        this.Speed = 0f;
        this.MaxSpeed = maxSpeed;
        this.MinSpeed = minSpeed;
        this.SpeedUpTime = speedUpTime;
        this.SpeedDownTime = speedDownTime;
        this.KeepTime = keepTime;
        this.IsTurning2 = true;
        this.IsTurning = false;
    }

    public void StartTurn(
        int targetAngle,
        float maxSpeed = 720f,
        float minSpeed = 300f,
        float speedUpTime = 1.5f,
        float speedDownTime = 2f,
        float keepTime = 0.5f
        )
    {
        if (this.IsTurning || this.IsTurning2)
        {
            return;
        }

        this.TargetAngle = targetAngle;

        // For target 100 the values are 220, 180 and 260. For target 260 they are 20, 340 and 60,
        // so the window wraps past 0.
        this.VirtualStartAngle = this.TargetAngle - 240f;
        if (this.VirtualStartAngle < 0f)
        {
            this.VirtualStartAngle += 360f;
        }

        this.LVirtualStartAngle = this.VirtualStartAngle - 40f;
        if (this.LVirtualStartAngle < 0f)
        {
            this.LVirtualStartAngle = this.LVirtualStartAngle + 360f;
        }

        this.RVirtualStartAngle = this.VirtualStartAngle + 40f;
        if (this.RVirtualStartAngle > 360f)
        {
            this.RVirtualStartAngle = this.RVirtualStartAngle - 360f;
        }
        TurningState = 0;
        this.Speed = 0f;
        this.MaxSpeed = maxSpeed;
        this.MinSpeed = minSpeed;
        this.SpeedUpTime = speedUpTime;
        this.SpeedDownTime = speedDownTime;
        this.KeepTime = keepTime;
        this.IsTurning = true;
        this.IsTurning2 = false;
    }
}
