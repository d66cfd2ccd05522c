/*
 * Spins this object each frame by speed degrees about every enabled axis, so the rate depends on
 * frame rate.
 */
using UnityEngine;

public class rotateAround : MonoBehaviour {
	public float speed = 1.0f;
	public bool xAxis;
	public bool yAxis;
	public bool zAxis;
	Transform _transform;
	
	void Awake() {
		_transform = transform;
	}
	
	void Update() {
		if (xAxis) _transform.Rotate(new Vector3(speed, 0, 0));
		if (yAxis) _transform.Rotate(new Vector3(0, speed, 0));
		if (zAxis) _transform.Rotate(new Vector3(0, 0, speed));
	}
}
