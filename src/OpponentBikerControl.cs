using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Bike))]


public class OpponentBikerControl : MonoBehaviour {
	
	//Public Components
	public Transform biketransform;
	public Transform steerpoint;
	public GameObject frontwheel;
	public GameObject backwheel;
	public GameObject frontWheelcollider;
	public GameObject backWheelcollider;
	
	
	public float torque = 100.0f;
	public float brakeTorque = 2000.0f;
	
	public float steerAngle = 50;
	public bool automatic = false;
	
	public float shiftDownRPM = 1500;
	public float shiftUpRPM = 2500;
	public float idleRPM = 500;
	public float [] gears = new float[]{-10, 9, 6, 4.5f, 3, 2.5f};
	public AudioSource switchGear;
	
	public Transform mapmarker;
	public GameObject nametext;
	
	//Private Components
	Bike bike;
	Transform tr;
	Animator bikeanimator;
	bool enteredStartLine = false; 
	bool atStartLine = false;
	
	
	//State
	bool isdriving;				//used for animation
	bool startRace;				//start the race after first tutorial
	float accel;				//accelerator value
	
	//wheel colliders
	WheelCollider fwheelcollider;
	WheelCollider bwheelcollider;
	
	
	//Accelerometer
	float laststeer;
	
	SteerBehaviour steerbehaviour;
	
	//Misc
	public float currentsteer;
	bool cansteer;
	int bikestate;
	TextMesh playernamemesh;
	public bool speeddecrease = false;
	
	/// <summary>
	/// Static and shared by all opponents. Each Start takes the next of the four names.
	/// </summary>
	public static int namecount = 0;
	
	private string[] names = new string[4] {
		"Franklin",
		"Dudley",
		"Reuben",
		"Michel"
	};
	
	
	//Called before first update - called even if script is disabled
	void Start() {
		
		tr = transform;
		steerbehaviour = GetComponent<SteerBehaviour>();
		
		//mapmarker
		mapmarker.position = new Vector3(mapmarker.position.x,600.0f,mapmarker.position.z);
		mapmarker.localScale = new Vector3(400.0f,400.0f,400.0f);
		
		//name meshtext
		playernamemesh = nametext.GetComponent<TextMesh>();
		playernamemesh.text = names[namecount];
		GetComponent<BikerRaceProperties>().bikername = names[namecount];
		namecount++;
		
		
		bike = GetComponent<Bike>();
		bikeanimator = GetComponentInChildren<Animator>();
		
		//get the wheelcolliders
		fwheelcollider = frontWheelcollider.GetComponent<WheelCollider>();
		bwheelcollider = backWheelcollider.GetComponent<WheelCollider>();
		
		
		//setup Bike Object	
		bike.setRigidBody(rigidbody);
		bike.setAnimator(bikeanimator);
		bike.setWheels(frontwheel, backwheel);
		bike.setWheelColliders(fwheelcollider,bwheelcollider);
		bike.setGears(gears);
		bike.setSwitchGear(switchGear);
		bike.setAutomatic(automatic);
		bike.setBikeRPM(shiftUpRPM, shiftDownRPM, idleRPM);
		bike.setTorque(torque, brakeTorque);
		
		cansteer = true;
	}
	
	
	//Called once per frame
	void Update() {
		if(startRace)
			bike.update();
		
	
	}
	
	//Called few times every frame - called before FixedTimeStep
	void FixedUpdate() {
		
		if(startRace) {
			//accel decrease by steer and speed
			float speed = bike.getSpeed();
			float steer = steerbehaviour.inputsteer;
		
			float accelfactor = 1.0f;
			// Over speed 100 with steer beyond 0.2 the factor is negative and clamps to 0, so the
			// bike coasts. Otherwise 0.02/|steer|, e.g. steer 0.1 gives 0.2, steer 0.02 or less
			// gives 1. No steer gives full throttle.
			if(Mathf.Abs(steer) > 0.2f && speed > 100.0f) {
				accelfactor = -0.005f/Mathf.Abs(steer);
			}
			else if(steer != 0.0f) {
			
				accelfactor =  Mathf.Abs(0.02f/steer);
			}
			
			accelfactor = Mathf.Clamp(accelfactor,0.0f,1.0f);
			
			setSteerInput(steer*2.0f);
			// speeddecrease overrides the computed factor with a fixed 0.3.
			if(!speeddecrease)
				setAccel(accelfactor);
			else
				setAccel(0.3f);
			
			bike.fixedupdate();
		}
		
		// This also runs before the race starts. Speeds under 2 are snapped to zero so a resting
		// bike does not creep.
		if(bike.getVelocity().magnitude < 2.0f)
			bike.setVelocity(Vector3.zero);
		
	}
	
	
	/// <summary>
	/// Sets the start game animator flag.
	/// </summary>
	public void setStartGame(bool val) {
		// StartGame can only be switched on. Once it is true, later calls change nothing.
		bool startgame = bikeanimator.GetBool("StartGame");
		if(!startgame)
			bikeanimator.SetBool("StartGame",val);
	}
	
	
	/// <summary>
	/// Sets accelerator value.
	/// </summary>
	public void setAccel(float accel) {
		bike.setAccel(accel);
	}
	
	/// <summary>
	/// Steering...
	/// </summary>
	public void setSteerInput(float steer) {
		float velmag = bike.getVelocity().magnitude;
		
		//steering bike transform
		float dtheta = -1 * steerAngle * steer * Time.deltaTime * velmag * 2.0f/3.0f; 
		Vector3 angle = biketransform.rotation.eulerAngles;
		Vector3 newangle = new Vector3(angle.x, angle.y+dtheta, angle.z);
		
		biketransform.rotation = Quaternion.Lerp(Quaternion.Euler(angle),
													Quaternion.Euler(newangle),
													Time.deltaTime*2.0f);
		
		
		// Only one Steer coroutine runs at a time. New targets are dropped until it settles.
		if(cansteer)
			StartCoroutine(Steer(steer*3));
	}
	
	
	/// <summary>
	/// Steering....
	/// </summary>
	IEnumerator Steer(float steer) {
		
		
		cansteer = false;
		
		// Eases the lean toward the target until within 0.1. The animator value is clamped to ±0.6
		// even though the target is six times the input steer.
		while(Mathf.Abs(laststeer-steer) > 0.1f) {
			laststeer = Mathf.Lerp(laststeer,steer,Time.deltaTime*3.0f);
			currentsteer = laststeer;
			bike.setAnimatorFloat("Steer",Mathf.Clamp(laststeer,-0.6f,0.6f));
			yield return 0;
		}
		
		
		cansteer = true;
	}
	
	/// <summary>
	/// Sets the start race.
	/// </summary>
	public void setStartRace(bool val) {
		startRace = val;
		bike.setAnimatorBool("StartRace",val);
	}
	
	/// <summary>
	/// Gets the start race.
	/// </summary>
	public bool getStartRace() {
		return startRace;
	}
	
	/// <summary>
	/// Marks that the start line was reached.
	/// </summary>
	public void reachedStartLine() {
		enteredStartLine = true;
	}

}
