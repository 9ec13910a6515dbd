// TEMPORARY placeholders so the build runs while the real classes are written; each is replaced
// by its own file and this file is deleted.
using UnityEngine;
using System.Collections;
public class Bike { public void setRigidBody(Rigidbody r){} public void setAnimator(Animator a){} public void setWheels(GameObject f, GameObject b){} public void setWheelColliders(WheelCollider f, WheelCollider b){} public void setGears(float[] g){} public void setSwitchGear(AudioSource s){} public void setAutomatic(bool a){} public void setBikeRPM(float u, float d, float i){} public void setTorque(float t, float b){} public void setNitrolevel(float l){} public int animatorstate(int l){return 0;} public void setVelocity(Vector3 v){} public Vector3 getVelocity(){return Vector3.zero;} public float getMotorRPM(){return 0;} public void update(){} public void fixedupdate(){} public void setAnimatorFloat(string n, float v){} public void setAnimatorBool(string n, bool v){} public float getNitroLevel(){return 0;} public float getSpeed(){return 0;} public int getCurrentGear(){return 0;} public void setAccel(float a){} public void setTargetNitro(float t){} }
public class BikeResetHandler : MonoBehaviour { public void resetbike(Transform t){} }
public class CamSmoothFollow : MonoBehaviour { public float targetdistance; }
public class RaceManager : MonoBehaviour { public int playerposition; public void updateHUD(){} }
public class StartLightController : MonoBehaviour { public bool startlight; }
public class SteerBehaviour : MonoBehaviour { public float inputsteer; }
public class WrongDirectionHandler : MonoBehaviour { public static bool wrongDir; public void checkDirection(Transform t){} }
public class StartPoint : MonoBehaviour { public void skipanimation(){} }
