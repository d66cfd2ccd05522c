/*
 * On Awake, spawns one randomly chosen obstacle prefab at each offset in positions, relative to
 * this object, and parents it here.
 */
using UnityEngine;

public class generateObstacles : MonoBehaviour {

    public GameObject[] obstacles;
    public Vector3[] positions;

	// Use this for initialization
	void Awake () {
	
        for (int i = 0; i < positions.Length;i++)
        {
            int obstacleIndex = Random.Range(0,obstacles.Length);
            var obstacle = Instantiate(obstacles[obstacleIndex], transform.position + positions[i], Quaternion.identity);

            obstacle.transform.parent = transform;
        }


    }
}
