using UnityEngine;

public class generateObstacles : MonoBehaviour {

    public GameObject[] obstacles;
    public Vector3[] positions;

	// Use this for initialization
	void Awake () {
	
        for (int i = 0; i < positions.Length;i++)
        {
            // Integer Random.Range excludes the maximum, so every obstacle index can be chosen.
            int w = Random.Range(0,obstacles.Length);
            var op = Instantiate(obstacles[w], transform.position + positions[i], Quaternion.identity) as GameObject;

            op.transform.parent = transform;
        }


    }
}
