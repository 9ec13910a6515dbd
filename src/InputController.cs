/*
 * Turns touch and tilt into bike controls each frame. A touch in the lower-left quarter of the
 * screen brakes, otherwise throttle eases toward full, and sideways tilt relative to a calibrated
 * rest value steers. Start must run first, since it finds the BikerControl tagged playerbike and
 * calibrates through ResetAxes.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	
	BikerControl bikercontrol;
	
	float sensH = 3.0f; 
	float sensV = 3.0f;
	
	float zeroAc = 0;
	float curAc;
	float h,v;
	
	float smooth = 0.5f;
	
	int screenwidth;
	int screenheight;
	
	float accel;
	float toaccel;
	bool brake;
	
	bool isnitro;
	
	void Start () {
		screenwidth = Screen.width;
		screenheight = Screen.height;
		bikercontrol = GameObject.FindGameObjectWithTag("playerbike").GetComponent<BikerControl>();
		ResetAxes();
		toaccel = 1.0f;
	}
	
	public void ResetAxes() {
		
		// Makes the current sideways tilt the new zero; readings longer than 1 are normalised
		// first so the stored x stays within -1 to 1.
		Vector3 normAc = Input.acceleration;
    	if(normAc.sqrMagnitude > 1f) {
        	normAc.Normalize();
    	}
    	
    	zeroAc = normAc.x;
		curAc = 0.0f;
	}
	
	void Update() {
		readInput();
	}
	
	void readInput() {
	
		int i = 0;
		foreach(Touch t in Input.touches) {
			if(t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				i++;
		
			// Once a live touch has been counted, each later touch in the loop goes through the
			// quadrant test, and the last one examined decides brake.
			if(i > 0) {
				float touchX = t.position.x;
			 	float touchY = t.position.y;
			
				if(touchX < screenwidth/2.0f && touchY < screenheight/2.0f) {
				
					toaccel = 1.0f;
					brake = true;
				}
				else {
				
					toaccel = 1.0f;
					brake = false;
				}
			}
			else {
				toaccel = 1.0f;
				brake = false;
			}
		}
			
		
		//acceleration
		if(!brake) {
			// Each frame closes deltaTime*5 of the gap to the target, about 8% at 60 fps, while
			// braking drops throttle to zero at once.
			accel = Mathf.Lerp(accel,toaccel,Time.deltaTime * 5.0f);
		}
		else
			accel = 0.0f;
			
		//steering using accelerometer
		curAc = Mathf.Lerp(curAc,(InputManager.Instance.InputAccelerationX() - zeroAc),Time.deltaTime / smooth);
		
		// Tilt away from the rest tilt is scaled by 3 and clamped. For example, 0.2 gives 0.6, and
		// any tilt past about 0.33 gives full lock.
		h = Mathf.Clamp(curAc  * sensH,-1.0f,1.0f);
		bikercontrol.setSteerInput(h);
		
		bikercontrol.setAccel(accel);
		bikercontrol.setBrake(brake);
	}
	
	public void setNitro(bool val) {
		isnitro = val;
		bikercontrol.setNitro(val);
	}
}
