using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One script serves the player and its four direction colliders, and it picks its behaviour from
/// the GameObject's name. Renaming those objects silently turns off the matching branch.
/// </summary>
public class obstacleDetector : MonoBehaviour {

    public movement playerMovement;
    public guiManager guiManager;
    public scoreManager scoreMng;

    public AudioSource hitSound;
    public AudioSource drawningSound;
    [SerializeField] AudioSource lavaLoop;

    public GameObject waterDieEffect;
    public GameObject lavaDieEffect;
    public GameObject hitDieEffect;

    bool isKilled;

    public bool isScriptActive = true;

    [SerializeField] private float shakeAmt = 1.0f, shakePeriodTime = 0.42f, dropOffTime = 1.6f;

    private void Start() {
        isKilled = false;
    }

    private void Update() {
    }

    // OnTriggerEnter is called when the Collider other enters the trigger
    void OnTriggerEnter(Collider other) {

        //if isScriptActive is false, player is dead or in the powerup mode
        if (isScriptActive) {

            //collisions with obstacles
            if (other.tag == "obstacle" || other.tag == "barrier") {

                //if collision happens from forward
                if (this.gameObject.name == "frontCollider") {
                    // Entering an obstacle clears a direction flag and OnTriggerExit sets it back.
                    // Once isScriptActive is false, exits no longer restore the flags, so blocked
                    // directions stay blocked.
                    playerMovement.canMoveForward = false;
                    //if collision happens from left
                } else if (this.gameObject.name == "leftCollider") {
                    playerMovement.canMoveLeft = false;
                    //if collision happens from right
                } else if (this.gameObject.name == "rightCollider") {
                    playerMovement.canMoveRight = false;
                    //if collision happens from back
                } else if (this.gameObject.name == "backCollider") {
                    playerMovement.canMoveBack = false;
                }

            }

            //collisions with water
            if (other.tag == "water" && this.gameObject.name == "Player") {

                //player can't move anymore if they fall into water
                playerMovement.canMoveForward = false;
                playerMovement.canMoveLeft = false;
                playerMovement.canMoveRight = false;
                playerMovement.canMoveBack = false;

                //deactivate script
                this.gameObject.GetComponent<obstacleDetector>().isScriptActive = false;

                // isScriptActive is turned off before killPlayer, so a further water or lava
                // contact skips this whole block and the death runs once.
                drawningSound.Play();
                killPlayer("water");

            }

            //collisions with lava
            if (other.tag == "lava" && this.gameObject.name == "Player") {

                playerMovement.canMoveForward = false;
                playerMovement.canMoveLeft = false;
                playerMovement.canMoveRight = false;
                playerMovement.canMoveBack = false;

                // Same guard as for water: it is cleared before killPlayer, so lava cannot kill
                // twice.
                this.gameObject.GetComponent<obstacleDetector>().isScriptActive = false;

                drawningSound.Play();
                killPlayer("lava");
            }

        }

        //collisions with cars
        if (this.gameObject.name == "Player" && other.name == "carCollision" && !isKilled) {
            // Car hits are checked outside the isScriptActive guard, so they still fire while that
            // flag is off, but not once the player has been killed.
            hitSound.Play();
            killPlayer("car");
        }

        if (this.gameObject.name == "Player") {
            if (other.gameObject.name == "mazeInCollider") {

                //turn off beep
                GameObject.Find("Camera").GetComponents<AudioSource>()[0].volume = 0.3f;
                GameObject.Find("Camera").GetComponents<AudioSource>()[1].volume = 0.25f;

                // Fades lavaLoop from 0 to 1 over 4 s; mazeOutCollider runs the reverse fade.
                LeanTween.value(lavaLoop.gameObject, 0, 1, 4f).setOnUpdate((float newValue) => {
                    lavaLoop.volume = newValue;

                });

            }

            if (other.gameObject.name == "mazeOutCollider") {
                //turn on the beep
                GameObject.Find("Camera").GetComponents<AudioSource>()[0].volume = 0.5f;
                GameObject.Find("Camera").GetComponents<AudioSource>()[1].volume = 0.55f;

                LeanTween.value(lavaLoop.gameObject, 1, 0, 4f).setOnUpdate((float newValue) => {
                    lavaLoop.volume = newValue;

                });
            }
        }

    }

    //OnTriggerStay is called once per frame for every Collider other that is touching the trigger.
    void OnTriggerStay(Collider other) {

    }

    //OnTriggerExit is called when the other has stopped touching the trigger
    void OnTriggerExit(Collider other) {

        if (isScriptActive) {

            if (other.tag == "obstacle" || other.tag == "barrier") {

                //if collision happens from forward
                if (this.gameObject.name == "frontCollider") {
                    playerMovement.canMoveForward = true;
                    //if collision happens from left
                } else if (this.gameObject.name == "leftCollider") {
                    playerMovement.canMoveLeft = true;
                    //if collision happens from right
                } else if (this.gameObject.name == "rightCollider") {
                    playerMovement.canMoveRight = true;
                    //if collision happens from back
                } else if (this.gameObject.name == "backCollider") {
                    playerMovement.canMoveBack = true;
                }

            }

        }
    }

    /// <summary>
    /// Each call adds this run's coins to TotalCoins again, so it must run once per death. A
    /// missing key starts the total at currentCoins.
    /// </summary>
    public void killPlayer(string killedBy) {
        isKilled = true;

        //screen shake
        cameraShake();

        //add collected coins to total
        if (PlayerPrefs.HasKey("TotalCoins")) {
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + scoreMng.currentCoins);
        } else {
            PlayerPrefs.SetInt("TotalCoins", scoreMng.currentCoins);
        }

        // Only the Player object runs the death sequence; direction colliders calling this only
        // shake and save coins.
        if (this.gameObject.name == "Player") {
            StartCoroutine(killCoroutine(killedBy));
        }
    }

    public IEnumerator killCoroutine(string by) {

        //player dies
        playerMovement.isAlive = false;
        playerMovement.isKilled = true;

        //different animations depending on death type
        if (by == "water") {
            LeanTween.moveLocalY(this.gameObject, -5f, 0.5f);
            Instantiate(waterDieEffect, transform.position + new Vector3(0f, -1.5f, 0f), Quaternion.identity);
        }

        if (by == "lava") {
            LeanTween.moveLocalY(this.gameObject, -5f, 0.5f);
            Instantiate(lavaDieEffect, transform.position + new Vector3(0f, -1.5f, 0f), Quaternion.identity);
        } else if (by == "car") {
            Instantiate(hitDieEffect, transform.position + new Vector3(-0.1f, 0.2f, -0.1f), Quaternion.identity);
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
        } else if (by == "camera") {
            Instantiate(hitDieEffect, transform.position + new Vector3(0.7f, -1.5f, 0f), Quaternion.identity);
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            this.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
            hitSound.Play();
        }

        // fCount stretches the wait before the kill screen, e.g. 3 followers give 0.8 + 0.9 = 1.7
        // s.
        int fCount = this.gameObject.GetComponent<movement>().followerCount;

        //the rest of the followers hit by the player
        GameObject f1;
        f1 = GameObject.Find("Follower1");
        // Only the object named Follower1 is looked up; nothing happens when it is absent.
        if (f1 != null) {
            f1.GetComponent<followerCollision>().followerGotHit(0.2f, 1);
        }

        yield return new WaitForSeconds(0.1f);
        // The 0.1 s pause lets the death effect start before the camera's FlowingObject stops.
        Camera.main.gameObject.GetComponent<FlowingObject>().isAlive = false;

        yield return new WaitForSeconds(0.8f + (fCount * 0.3f));
        guiManager.ShowKillScreen();
    }


    void cameraShake() {
        // PerlinShake is expected on the main camera's parent here.
        StartCoroutine(Camera.main.transform.parent.GetComponent<PerlinShake>().
        Shake(0.6f, 3f, 3f));
    }

}
