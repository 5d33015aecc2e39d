using UnityEngine;

/// <summary>
/// The accelerate control. It drives the vehicle that checkVehicles chose while the pedal, the up
/// arrow here, is held.
/// </summary>
public class TouchRace : MonoBehaviour {

	public GameObject[] vehicles;
	DriveScript driveScript;

	public void checkVehicles(int vehicle){
		driveScript = vehicles[vehicle - 1].GetComponent<DriveScript>();
	}

	void Update () {
		driveScript.raceOn = Input.GetKey(KeyCode.UpArrow);
	}
}
