using UnityEngine;

public class FlowingObject : MonoBehaviour {

    public bool isAlive = true;
    public float speed = 1f;

    // Moves forward (+x) at its speed until obstacleDetector stops it after a death.
    void Update () {
        if (isAlive) {
            transform.position = transform.position + new Vector3(speed * Time.deltaTime, 0, 0);
        }
    }
}
