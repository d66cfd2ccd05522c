using UnityEngine;

public class movement : MonoBehaviour {

    public int followerCount;

    // obstacleDetector clears a direction while something blocks it.
    public bool canMoveForward = true;
    public bool canMoveLeft = true;
    public bool canMoveRight = true;
    public bool canMoveBack = true;

    public bool isAlive = true;
    public bool isKilled;

    public string lastMovement;

    public scoreManager scoreMng;

    // One hop is one tile, the lane width that pickupGenerator uses.
    [SerializeField] float tileSize = 3f;
    // The player dies when the camera gets further ahead than this.
    [SerializeField] float maxCameraLead = 8f;

    void Update () {
        if (isAlive) {
            if (Input.GetKeyDown(KeyCode.UpArrow) && canMoveForward) {
                hop(new Vector3(tileSize, 0, 0), "forward", 0f);
                scoreMng.AddScore(0f, scoreMng.combo);
            } else if (Input.GetKeyDown(KeyCode.DownArrow) && canMoveBack) {
                hop(new Vector3(-tileSize, 0, 0), "back", 180f);
            } else if (Input.GetKeyDown(KeyCode.LeftArrow) && canMoveLeft) {
                hop(new Vector3(0, 0, tileSize), "left", -90f);
            } else if (Input.GetKeyDown(KeyCode.RightArrow) && canMoveRight) {
                hop(new Vector3(0, 0, -tileSize), "right", 90f);
            }
        }

        // Left behind: the camera flows on while the player stands still.
        if (!isKilled && Camera.main.transform.position.x - transform.position.x > maxCameraLead) {
            GetComponent<obstacleDetector>().killPlayer("camera");
        }
    }

    void hop(Vector3 step, string direction, float angle) {
        transform.position = transform.position + step;
        lastMovement = direction;
        transform.rotation = Quaternion.Euler(0, angle, 0);
    }
}
