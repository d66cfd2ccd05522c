using UnityEngine;

public class moveToWaypoint : MonoBehaviour {

    public Transform waypoint;
    public float speed = 10f;

    // followerCollision switches this off when the follower is hit.
    void Update () {
        transform.position = Vector3.MoveTowards(transform.position, waypoint.position, speed * Time.deltaTime);
    }
}
