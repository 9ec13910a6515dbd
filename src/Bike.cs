using UnityEngine;

/// <summary>
/// The bike shared by the player and the opponents: drive, brakes, gears, nitro, wheels and animator.
/// BikerControl and OpponentBikerControl set it up in Start and call update/fixedupdate.
/// </summary>
public class Bike : MonoBehaviour
{
    public float nitrorate = 25f;

    Rigidbody rb;
    Animator animator;
    GameObject frontwheel, backwheel;
    WheelCollider fwheelcollider, bwheelcollider;
    float[] gears;
    AudioSource switchGear;
    bool automatic;
    float shiftUpRPM, shiftDownRPM, idleRPM;
    float torque, brakeTorque;
    float accel;
    int currentgear = 1;
    float nitrolevel;
    float targetnitro = 100f;

    public void setRigidBody(Rigidbody r) { rb = r; }
    public void setAnimator(Animator a) { animator = a; }
    public void setWheels(GameObject f, GameObject b) { frontwheel = f; backwheel = b; }
    public void setWheelColliders(WheelCollider f, WheelCollider b) { fwheelcollider = f; bwheelcollider = b; }
    public void setGears(float[] g) { gears = g; }
    public void setSwitchGear(AudioSource s) { switchGear = s; }
    public void setAutomatic(bool a) { automatic = a; }
    public void setBikeRPM(float up, float down, float idle) { shiftUpRPM = up; shiftDownRPM = down; idleRPM = idle; }
    public void setTorque(float t, float b) { torque = t; brakeTorque = b; }
    public void setAccel(float a) { accel = a; }
    public void setNitrolevel(float l) { nitrolevel = l; }
    public void setTargetNitro(float t) { targetnitro = t; }
    public float getNitroLevel() { return nitrolevel; }
    public void setVelocity(Vector3 v) { rb.velocity = v; }
    public Vector3 getVelocity() { return rb.velocity; }
    public int getCurrentGear() { return currentgear; }

    /// <summary>Speed in km/h.</summary>
    public float getSpeed() { return rb.velocity.magnitude * 3.6f; }

    /// <summary>Back wheel rpm times the current gear's ratio, never under idle.</summary>
    public float getMotorRPM()
    {
        float rpm = bwheelcollider.rpm * gears[currentgear];
        return rpm < idleRPM ? idleRPM : rpm;
    }

    /// <summary>0 before StartGame, 5 while revving at the line, 1 once the race has started.</summary>
    public int animatorstate(int layer)
    {
        if (animator.GetBool("StartRace"))
            return 1;
        return animator.GetBool("StartGame") ? 5 : 0;
    }

    public void setAnimatorFloat(string n, float v) { animator.SetFloat(n, v); }
    public void setAnimatorBool(string n, bool v) { animator.SetBool(n, v); }

    public void fixedupdate()
    {
        bwheelcollider.motorTorque = torque * gears[currentgear] * accel;
        // Brakes hold both wheels while the throttle is closed.
        float brake = accel == 0 ? brakeTorque : 0f;
        fwheelcollider.brakeTorque = brake;
        bwheelcollider.brakeTorque = brake;

        if (automatic)
        {
            // Forward gears only: gears[0] is reverse.
            float rpm = getMotorRPM();
            if (rpm > shiftUpRPM && currentgear < gears.Length - 1)
                shift(1);
            else if (rpm < shiftDownRPM && currentgear > 1)
                shift(-1);
        }
    }

    void shift(int step)
    {
        currentgear += step;
        if (switchGear != null)
            switchGear.Play();
    }

    public void update()
    {
        nitrolevel = Mathf.MoveTowards(nitrolevel, targetnitro, nitrorate * Time.deltaTime);
        // rpm * 6 is degrees a second.
        float spin = bwheelcollider.rpm * 6f * Time.deltaTime;
        frontwheel.transform.Rotate(spin, 0, 0);
        backwheel.transform.Rotate(spin, 0, 0);
    }
}
