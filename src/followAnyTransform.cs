/*
 * Keeps this object pinned to another transform each frame: at its world position plus
 * offsetVector, or, when xAxis is set, at its world x alone in local space.
 */
using UnityEngine;

public class followAnyTransform : MonoBehaviour {

    public Transform transformToFollow;
    Transform _transform;
    public Vector3 offsetVector;
    public bool xAxis;

    // Use this for initialization
    void Awake () {
        _transform = transform;
    }
	
	// Update is called once per frame
	void Update () {

        if (!xAxis)
        {
            _transform.position = transformToFollow.transform.position + offsetVector;
        } else {
            _transform.localPosition = new Vector3(transformToFollow.transform.position.x,0,0);
        }
	}
}
