using UnityEngine;

/// <summary>
/// Places its camera distance back along the current vehicle's camera target's forward axis and
/// height above it.
/// </summary>
public class SmoothFollowCSharp : MonoBehaviour {

	public float distance;
	public float height;

	void LateUpdate () {
		GameObject target = GameObject.FindWithTag(PlayerPrefs.GetInt("Vehicle") == 2 ? "CameraTarget1" : "CameraTarget");
		transform.position = target.transform.position - target.transform.localRotation * Vector3.forward * distance + Vector3.up * height;
	}
}
