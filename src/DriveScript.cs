using UnityEngine;

/// <summary>
/// Drives its vehicle forward while raceOn is true and the brake is off.
/// </summary>
public class DriveScript : MonoBehaviour {

	public bool raceOn;
	public float speed = 10;
	bool breakOn;

	void Update () {
		if(raceOn && !breakOn){
			transform.position = transform.position + Vector3.forward * (speed * Time.deltaTime);
		}
	}

	public void applyBreak(){
		breakOn = true;
	}

	public void releaseBreak(){
		breakOn = false;
	}
}
