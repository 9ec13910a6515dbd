/*
 * Runs a player's bike. Start reads settings from PlayerPrefs, finds helper objects by tag, and
 * hands the wheels, gears, RPM limits and torque to the Bike component. Bike does the simulation
 * through bike.update and bike.fixedupdate, but only after setStartRace(true); until then the bike
 * is held at its spawn position. setAccel, setSteerInput and setBrake ignore input before the race
 * starts, while setNitro does not. Each frame, Update turns the animator state into engine pitch,
 * particles and camera distance.
 */
using UnityEngine;

[RequireComponent(typeof(Bike))]
[RequireComponent(typeof(Rigidbody))]
public class BikerControl : MonoBehaviour
{
    public Transform bikerbody;
    public Transform biketransform;
    public Transform steerpoint;

    public GameObject frontwheel;
    public GameObject backwheel;
    public GameObject frontWheelcollider;
    public GameObject backWheelcollider;

    public bool automatic = false;
    public float torque = 100f;
    public float brakeTorque = 2000f;
    public float steerAngle = 50f;
    public float shiftDownRPM = 1500f;
    public float shiftUpRPM = 2500f;
    public float idleRPM = 500f;

    /// <summary>
    /// Passed unchanged to Bike.setGears. Index 0 is negative and the rest fall from 9 to 2.5.
    /// </summary>
    public float[] gears = { -10f, 9f, 6f, 4.5f, 3f, 2.5f };

    public GameObject brakelight;
    public AudioSource switchGear;
    public AudioClip acceleratesound;
    public AudioClip drivesound;
    public GameObject particleaccel;
    public GameObject particledrive;
    public GameObject nametext;
    public CapsuleCollider bikecollider;
    MeshCollider roadcollider;

    public GameObject[] bikelights;
    public GameObject[] nitrosparticle;
    public Transform mapmarker;

    private Bike bike;
    private Transform tr;
    private Animator bikeanimator;
    private bool enteredStartLine;
    private bool atStartLine;
    private bool isdriving = false;
    private bool startRace = false;
    private StartLightController startlightcontroller;
    private float accel;

    private WheelCollider fwheelcollider;
    private WheelCollider bwheelcollider;
    /// <summary>
    /// Last steer input taken while racing. Update uses it to choose the camera distance.
    /// </summary>
    private float laststeer;
    private int bikestate;
    private BikeResetHandler bikeresethandler;
    private bool isnitro;

    /// <summary>
    /// Rest rotations of the wheel collider objects, captured in Start and put back in every
    /// FixedUpdate.
    /// </summary>
    private Quaternion frot;
    private Quaternion brot;

    private CamSmoothFollow camfollow;
    private MotionBlur cameramotionblur;
    private float motionbluramt;

    /// <summary>
    /// Spawn position. Update snaps the bike back here every frame until the race starts.
    /// </summary>
    private Vector3 initposition;
    private AudioSource audioSource;

    private TextMesh playernamemesh;
    private float sensitivity;
    WrongDirectionHandler wrongdirectionhandler;

    void Start()
    {
        tr = transform;

        initposition = tr.position;
        // Steering multiplier, read under the key as written. PlayerPrefs.GetFloat returns 0 for a
        // missing key, and a value of 0 makes setSteerInput turn nothing.
        sensitivity = PlayerPrefs.GetFloat("sensitivty");
        startlightcontroller = GameObject.FindGameObjectWithTag("startlightcontroller")
            .GetComponent<StartLightController>();

        cameramotionblur = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MotionBlur>();

        for (int i = 0; i < nitrosparticle.Length; i++)
        {
            nitrosparticle[i].SetActive(false);
        }


        // Lifts the map marker to a height of 600 and sets its scale to 500 on each axis.
        mapmarker.position = new Vector3(mapmarker.position.x, 600f, mapmarker.position.z);
        mapmarker.localScale = new Vector3(500f, 500f, 500f);


        nametext.SetActive(false);
        string alias = PlayerPrefs.GetString("alias");
        // The stored alias becomes this racer's name.
        GetComponent<BikerRaceProperties>().bikername = alias;

        bike = GetComponent<Bike>();
        bikeanimator = GetComponentInChildren<Animator>();

        frot = frontWheelcollider.transform.localRotation;
        brot = backWheelcollider.transform.localRotation;

        fwheelcollider = frontWheelcollider.GetComponent<WheelCollider>();
        bwheelcollider = backWheelcollider.GetComponent<WheelCollider>();

        //Initialize Bike 

        bike.setRigidBody(rigidbody);
        // Bike gets all of its references here. Its per-frame update calls happen later, and only
        // after setStartRace(true).
        bike.setAnimator(bikeanimator);
        bike.setWheels(frontwheel, backwheel);
        bike.setWheelColliders(fwheelcollider, bwheelcollider);
        bike.setGears(gears);
        bike.setSwitchGear(switchGear);
        bike.setAutomatic(automatic);
        bike.setBikeRPM(shiftUpRPM, shiftDownRPM, idleRPM);

        int isengineupgrade = PlayerPrefs.GetInt("isengineupgrade");
        // The engine upgrade adds 10 percent, so 100 becomes 110. This must run before setTorque
        // below for the upgrade to count.
        if (isengineupgrade == 1)
        {
            torque = torque + 0.1f * torque;
        }

        // With the full-nitro flag set, the nitro level starts at 100.
        int nitrofull = PlayerPrefs.GetInt("isnitrofull");
        if (nitrofull == 1)
        {
            bike.setNitrolevel(100f);

        }

        bike.setTorque(torque, brakeTorque);

        //Initialize variables
        bikeresethandler = GameObject.FindGameObjectWithTag("bikeresethandler").GetComponent<BikeResetHandler>();
        wrongdirectionhandler = GameObject.FindGameObjectWithTag("wrongdirectionhandler").GetComponent<WrongDirectionHandler>();
        camfollow = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamSmoothFollow>();


        // Engine audio starts at the sound setting's volume, and Update keeps easing it back
        // toward that setting.
        audioSource = GetComponent<AudioSource>();
        float val = PlayerPrefs.GetFloat("sound");
        audioSource.volume = val;
        audioSource.Play();
    }

    float soundspeed;
    void Update()
    {
        wrongdirectionhandler.checkDirection(tr);

        bikestate = bike.animatorstate(0);

        // Animator state 5 holds velocity at zero every frame and makes pitch follow RPM. With
        // idle 500 and shift-up 2500, an RPM of 3500 gives val 1500 and pitch 1 + 1000/2000 = 1.5.
        // Any RPM up to 2500 clamps to pitch 1.
        if (bikestate == 5)
        {
            // We reset the velocity to remove any crazy movements after the initial start
            bike.setVelocity(Vector3.zero);

            // show the particle
            particleaccel.SetActive(true);
            //sound
            if (audioSource != null)
            {
                float val = bike.getMotorRPM() - 2000;
                float pitch = Mathf.Clamp(1 + (val - idleRPM) / (shiftUpRPM - idleRPM), 1, 10);
                audioSource.pitch = pitch;

                float yourVolume = PlayerPrefs.GetFloat("sound");
                // Volume moves at most 0.02 per frame toward the setting, so a changed setting
                // fades in.
                audioSource.volume = Mathf.MoveTowards(audioSource.volume, yourVolume, 0.02f);
            }

        }
        else if (bikestate == 1)
        {
            if (audioSource != null)
            {
                // In state 1, pitch follows a smoothed speed, not RPM. soundspeed eases toward
                // speed/600, so at speed 300 it settles near 0.5. That gives pitch 1.5 without
                // nitro (capped at 1.87) and 1.75 with nitro (capped at 3).
                soundspeed = Mathf.Lerp(soundspeed, getSpeed() / 600, Time.deltaTime * 4.5f);
                float pitch = 0;
                if (!isnitro)
                {
                    pitch = Mathf.Clamp(1 + soundspeed, 1, 1.87f);
                }
                else
                {
                    pitch = Mathf.Clamp(1 + soundspeed * 1.5f, 1, 3);
                }


                audioSource.pitch = pitch;

                float yourVolume = PlayerPrefs.GetFloat("sound");
                audioSource.volume = Mathf.MoveTowards(audioSource.volume, yourVolume, 0.02f);
            }
            // Camera distance is 5.5 with nitro, 4.5 when the last steer is within plus or minus
            // 0.2, and 4.2 otherwise.
            if (isnitro)
            {
                camfollow.targetdistance = 5.5f;
            }
            else
            {
                if (laststeer > -0.2f && laststeer < 0.2f)
                {
                    camfollow.targetdistance = 4.5f;
                }
                else
                {
                    camfollow.targetdistance = 4.2f;
                }
            }


            // Bike lights are switched off on every frame spent in state 1.
            for (int i = 0; i < bikelights.Length; i++)
            {
                bikelights[i].SetActive(false);
            }
        }
        else
        {

            // Any other animator state hides the acceleration particles.
            particleaccel.SetActive(false);

        }

        // The Bike simulation advances only after the race starts. Before that, the bike is put
        // back at its spawn point every frame.
        if (startRace)
        {
            bike.update();
            bike.setAnimatorFloat("Velocity", bike.getVelocity().magnitude);
        }
        else
        {
            tr.position = initposition;
        }

        // Below a velocity magnitude of 2, the bike is stopped outright and the drive particles
        // are hidden.
        if (bike.getVelocity().magnitude < 2)
        {
            bike.setVelocity(Vector3.zero);

            particledrive.SetActive(false);
        }
        else
        {
            particledrive.SetActive(true);
        }


    }

    void FixedUpdate()
    {
        if (startRace)
        {
            bike.fixedupdate();

            // The nitro push runs only while nitro is on and the level is above 0.5. It adds a
            // force of 6000 along -tr.forward on each physics step and shows the nitro particles;
            // otherwise the particles are hidden.
            if (isnitro && bike.getNitroLevel() > 0.5f)
            {
                rigidbody.AddForce(-1f * tr.forward * 6000);

                for (int i = 0; i < nitrosparticle.Length; i++)
                {
                    nitrosparticle[i].SetActive(true);

                }
            }
            else
            {

                for (int i = 0; i < nitrosparticle.Length; i++)
                {
                    nitrosparticle[i].SetActive(false);

                }
            }
            cameramotionblur.blurAmount = Mathf.Lerp(cameramotionblur.blurAmount, motionbluramt, 2f * Time.deltaTime);

        }

        frontWheelcollider.transform.localRotation = frot;
        backWheelcollider.transform.localRotation = brot;//cancel tilting rotation

    }

    //Bike controller API

    public void setStartGame(bool val)
    {

        // This only ever turns StartGame on. Once the animator bool is true, later calls leave it
        // unchanged.
        bool bikestarted = bikeanimator.GetBool("StartGame");

        if (!bikestarted)
        {
            bikeanimator.SetBool("StartGame", val);
        }

    }


    /// <summary>
    /// Acceleration reaches the bike only after the race has started.
    /// </summary>
    public void setAccel(float accel)
    {
        if (startRace)
        {
            bike.setAccel(accel);
        }
    }

    /// <summary>
    /// Only the brake light reacts, and only after the race has started.
    /// </summary>
    public void setBrake(bool brake)
    {
        if (startRace)
        {
            brakelight.SetActive(brake);
        }
    }

    public float currentsteer;

    public void setSteerInput(float steer)
    {
        if (startRace)
        {
            float velmag = bike.getVelocity().magnitude;


            // The turn rate uses a remapped speed: 120 below 20, 20 strictly between 20 and 30,
            // and the real speed otherwise. Example: steerAngle 50, steer 0.5, frame time 0.02,
            // sensitivity 1 and a slow bike give 50*0.5*0.02*120/190, about 0.32 degrees this
            // frame.
            if (velmag < 20)
            {
                velmag = 120;
            }
            else if (velmag > 20 && velmag < 30)
            {
                velmag = 20;
            }

            // The whole bike turns about steerpoint around world up, not through the wheel
            // colliders.
            biketransform.RotateAround(steerpoint.position, Vector3.up, steerAngle * steer * Time.deltaTime * velmag
                                       * sensitivity / 190f
            );

            // The animator lean is the inverted input times 1.5, limited to -0.6 to 0.8. A steer
            // of 0.5 gives -0.75, which clamps to -0.6.
            currentsteer = Mathf.Clamp(-steer * 1.5f, -0.6f, 0.8f);
            bike.setAnimatorFloat("Steer", currentsteer);

            laststeer = steer;
        }
    }

    public void setStartRace(bool val)
    {
        startRace = val;
        bike.setAnimatorBool("StartRace", val);

    }

    public bool getStartRace()
    {
        return startRace;
    }

    public void reachedStartLine()
    {
        enteredStartLine = true;
    }

    public float getSpeed()
    {
        return bike.getSpeed();
    }

    public int getCurrentGear()
    {
        return bike.getCurrentGear();
    }

    public float getMotorRPM()
    {
        return bike.getMotorRPM();
    }

    public float getNitroLevel()
    {
        return bike.getNitroLevel();
    }

    public void resetbike()
    {
        bikeresethandler.resetbike(tr);
    }

    /// <summary>
    /// Nitro on sets Bike's target nitro level to 0, and off sets it to 100. FixedUpdate pushes
    /// only while the level stays above 0.5. Unlike the other setters, this one is not gated by
    /// startRace.
    /// </summary>
    public void setNitro(bool val)
    {
        isnitro = val;

        if (isnitro)
        {
            bike.setTargetNitro(0);
        }
        else
        {
            bike.setTargetNitro(100);
        }
    }

}
