/*
 * Applies the rocket, magnet and shield pickups the player touches, with strengths set by upgrade
 * levels saved in PlayerPrefs through RefreshPowerupLevels. The rocket chains takeOffAnimation,
 * flyAnimation and landAnimation, feeding the flight's end time in as the landing delay, while
 * movement stays disabled. Magnet and shield each run a countdown tween whose id is kept so a
 * repeat pickup can cancel the old timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;

public class powerupManager : MonoBehaviour {
    public levelGenerator levelGnt;
    [SerializeField] private TerrainPositioner terrainSpawner;

    private int temperatureLoopID;
    public int flyDistance;
    private int rocketLvl;
    private int followerCount;

    public movement movementScript;
    public scoreManager scoreMng;

    [SerializeField] ParticleSystem playerRocket, playerRocketTrail;
    [SerializeField] AudioSource rocketSound;
    [SerializeField] GameObject backRocket;

    public GameObject magnet;
    public float magnetDuration;
    public Slider magnetSlider;
    private int magnetID, magnetLvl;

    [SerializeField] AudioSource magnetSound;
    
    public GameObject shield;
    public float shieldDuration;
    public Slider shieldSlider;
    private int shieldID, shieldLvl;

    [SerializeField] AudioSource shieldSound;
    [SerializeField] AudioSource sirenSound;
    
    void Awake() {

        // Resets the colour-grading temperature to neutral on load; the settings are copied into a
        // local and assigned back so the profile receives the change.
        var post = Camera.main.GetComponent<PostProcessingBehaviour>();
        var profile = post.profile;

        var temp = profile.colorGrading.settings;
        // Whitebalance has a Kelvin temperature parameter
        temp.basic.temperature = 0f;
        
        profile.colorGrading.settings = temp;

        followerCount = movementScript.followerCount;

        if (!PlayerPrefs.HasKey("MagnetLevel")) {
            PlayerPrefs.SetInt("MagnetLevel", 1);
            magnetLvl = 1;
        }
        if (!PlayerPrefs.HasKey("RocketLevel")) {
            PlayerPrefs.SetInt("RocketLevel", 1);
            rocketLvl = 1;
        }
        if (!PlayerPrefs.HasKey("ShieldLevel")) {
            PlayerPrefs.SetInt("ShieldLevel", 1);
            shieldLvl = 1;
        }

        RefreshPowerupLevels();
    }

    /// <summary>
    /// Re-reads all three saved levels and recomputes the derived values; durations and distance
    /// change only when this runs.
    /// </summary>
    public void RefreshPowerupLevels() {
        magnetLvl = PlayerPrefs.GetInt("MagnetLevel");
        rocketLvl = PlayerPrefs.GetInt("RocketLevel");
        shieldLvl = PlayerPrefs.GetInt("ShieldLevel");

        DeterminePowerupProperties();
    }

    /// <summary>
    /// Each level adds a fixed step, e.g. level 3 gives a 10 + 2 * 2 = 14 s magnet or shield and a
    /// flyDistance of 50 + 2 * 25 = 100.
    /// </summary>
    void DeterminePowerupProperties() {
        magnetDuration = 10 + ((magnetLvl - 1) * 2);
        shieldDuration = 10 + ((shieldLvl - 1) * 2);
        flyDistance = 50 + ((rocketLvl - 1) * 25);
    }

    // Update is called once per frame
    void Update() {
        // The clamp to 1..5 acts on the level fields each frame but does not recompute durations
        // or flyDistance, which were derived from the values as read.
        rocketLvl = Mathf.Clamp(rocketLvl, 1, 5);
        magnetLvl = Mathf.Clamp(magnetLvl, 1, 5);
        shieldLvl = Mathf.Clamp(shieldLvl, 1, 5);

        followerCount = movementScript.followerCount;
    }

    bool isFourLegged() {
        int selectedChar = PlayerPrefs.GetInt("SelectedChar");
        if (selectedChar == 2 || selectedChar == 5) {
            return true;
        } else {
            return false;
        }
    }

    //the screen vibrates when rocket is used
    void cameraShake() {
        // Shake strength rises with rocket level, e.g. 4.5 at level 1; the PerlinShake is taken
        // from the camera's grandparent.
        StartCoroutine(Camera.main.transform.parent.transform.parent.GetComponent<PerlinShake>().
        Shake((3.5f + rocketLvl), 50f, 0.5f));
    }

    /// <summary>
    /// With duration 1: turning to face forward takes 0.2 s, the climb to y 5 runs from 0.2 s for
    /// 0.6 s, the tilt runs from 0.5 s for 0.5 s, and z eases to 0 over the whole second.
    /// </summary>
    void takeOffAnimation(float duration, bool isFourLegged) {
        //player flies to an upward direction
        float fwTime = duration * 0.2f;
        LeanTween.rotateY(gameObject, 0f, fwTime);

        float upTime = duration * 0.6f;
        LeanTween.moveY(gameObject, 5f, upTime).setDelay(fwTime).setEaseInOutQuint();

        LeanTween.moveZ(gameObject, 0f, duration).setEaseInOutQuint();

        //player is rotated for take-off
        float upRotateTime = (duration * 0.5f);

        if (isFourLegged == true) {
            //if followers above and below, it doesn't fit for 4-legged
            LeanTween.rotateZ(gameObject, -10f, upRotateTime).setDelay(fwTime + (upTime * 0.5f));
        } else {
            LeanTween.rotateZ(gameObject, -90f, upRotateTime).setDelay(fwTime + (upTime * 0.5f));
        }

    }

    /// <summary>
    /// Camera and player both move flyDistance * 3 units in x from the current position; the return
    /// value is when that ends, e.g. 4 s for rocket level 1 and delay 1.
    /// </summary>
    float flyAnimation(float delay) {
        //the camera moves to right
        LeanTween.moveX(Camera.main.gameObject, transform.position.x + (flyDistance * 3f), 2f + rocketLvl).
        setEaseInCubic().setDelay(delay);

        //the player moves to right
        LeanTween.moveX(gameObject, transform.position.x + (flyDistance * 3f), 2f + rocketLvl).
        setEaseInCubic().setDelay(delay);

        return (2f + rocketLvl + delay);
    }

    /// <summary>
    /// Followers are set to 0. The x target is computed from the position at call time, before the
    /// flight tween moves the player, so the player lands 6 units past the flight's end.
    /// </summary>
    void landAnimation(float delay, float duration) {
        movementScript.followerCount = 0;

        //player decreases their speed to land
        LeanTween.moveX(gameObject, transform.position.x + (flyDistance * 3) + 6f, duration).
        setEaseOutElastic().setDelay(delay);

        //player goes downward
        LeanTween.moveY(gameObject, 0f, duration).
        setEaseInOutElastic().setDelay(delay);

        //player is rotated for landing
        LeanTween.rotateZ(gameObject, 0f, 0.2f).setDelay(delay).setOnComplete(() => {
            //returning everything to default after landing
            scoreMng.powerupMultiplier = 1;
            scoreMng.isComboStrict = false;

            // This completion fires 0.2 s after landing starts, so movement and the score
            // multiplier come back while the 1 s landing tweens are still running.
            movementScript.isAlive = true;
            backRocket.SetActive(false);
        });

    }

    /// <summary>
    /// The last active child other than FlyTrail in hierarchy order supplies the rocket, so if
    /// several are active, the later one wins.
    /// </summary>
    void determineRocket() {
        foreach (Transform child in transform) {
            if (child.gameObject.activeSelf) {
                if (child.name != "FlyTrail") {
                    backRocket = child.transform.Find("player_rocket").gameObject;
                }
            }
        }
    }

    /// <summary>
    /// After 0.6 s the orthographic size eases to 68% of its start over tweenTime, holds for
    /// duration, then eases back, e.g. 10 to 6.8 and back.
    /// </summary>
    void cameraZoom(float duration, float tweenTime) {
        Camera myCam = Camera.main.GetComponent<Camera>();
        float begSize = myCam.orthographicSize;
        float zoomSize = begSize * 0.68f;

        LeanTween.value(begSize, zoomSize, tweenTime).setOnUpdate((float newValue) => {
            myCam.orthographicSize = newValue;
        }).setEaseInOutBack().setOnComplete(() => {
            LeanTween.value(zoomSize, begSize, tweenTime).setOnUpdate((float newValue) => {
                myCam.orthographicSize = newValue;
            }).setEaseInOutBack().setDelay(duration);
        }).setDelay(0.6f);
    }

    void OnTriggerEnter(Collider other) {

        if (other.name == "powerup_fly(Clone)") {
            //camera is zooming out
            cameraZoom(rocketLvl + 2.3f, .3f);

            //determines which rocket to enable so it will appear on the player's back
            determineRocket();
            backRocket.SetActive(true);

            //isAlive is false because can't move while flying
            movementScript.isAlive = false;

            //screen vibration when activated
            cameraShake();

            //rocket sound
            rocketSound.pitch = 1f - ((rocketLvl - 1) * 0.12f);
            // Pitch drops 0.12 for each level above 1, so level 5 plays at 0.52.
            rocketSound.Play();

            //scoreComboStrict is true so no powerup values stack
            scoreMng.isComboStrict = true;
            // Combo strict mode and a multiplier of 7 last for the flight; the landing completion
            // sets them back to false and 1.
            scoreMng.powerupMultiplier = 7;

            //allows endless loop in level generator for the duration of flight
            levelGnt.Fly(flyDistance, transform.position.x);

            Destroy(other.gameObject);

            //while flying, player must face forward and be able to move in the bounds of screen
            movementScript.lastMovement = "forward";

            //Scores during flight
            scoreMng.AddScore(1.7f, (500 + (500 * rocketLvl)));

            //followers hit if powerup is activated
            if (followerCount > 0) {
                GameObject f1;
                f1 = GameObject.Find("Follower1");
                f1.GetComponent<followerCollision>().followerGotHit(0f, 1);
            }

            //trail for rocket
            ParticleSystem.MainModule trailMain = playerRocketTrail.main;
            // Trail length follows the flight, e.g. 2 + 2 * 3 = 8 s at rocket level 1.
            trailMain.duration = 2f + 2 * (2 + rocketLvl);
            playerRocketTrail.Play();

            //animation for powerup
            if (!isFourLegged()) {
                // Both branches run the same sequence; only the take-off tilt differs, -10 degrees
                // instead of -90 for four-legged characters.
                takeOffAnimation(1, false);

                float delay = flyAnimation(1);
                landAnimation(delay, 1f);
            } else {
                takeOffAnimation(1, true);

                float delay = flyAnimation(1);
                landAnimation(delay, 1f);
            }


        }

        if (other.name == "powerup_magnet(Clone)") {
            magnetSound.Play();

            // Cancelling the previous timer first keeps its completion from hiding a magnet that
            // was just renewed.
            LeanTween.cancel(magnetID);
            Destroy(other.gameObject);

            magnet.SetActive(true);

            magnetSlider.value = 1;
            magnetSlider.gameObject.SetActive(true);

            magnetID = LeanTween.value(1, 0, magnetDuration).setOnUpdate((float newValue) => {
                magnetSlider.value = newValue;

            }).setOnComplete(() => {
                magnet.SetActive(false);
                magnetSlider.gameObject.SetActive(false);
            }).id;

        }

        if (other.name == "powerup_shield(Clone)") {
            shieldSound.Play();

            LeanTween.cancel(shieldID);
            Destroy(other.gameObject);

            sirenSound.volume = .7f;
            

            var post = Camera.main.GetComponent<PostProcessingBehaviour>();
            var profile = post.profile;
            var colorGrd = profile.colorGrading.settings;
            
            // The ping-pong between -60 and 60 every 0.4 s starts only if it is not already
            // running, so a second shield leaves one loop; each update writes the captured copy
            // back to the profile.
            if(!LeanTween.isTweening(temperatureLoopID)) {
                temperatureLoopID = LeanTween.value(-60f, 60f, .4f).setLoopPingPong().setOnUpdate((float val) => {
                    colorGrd.basic.temperature = val;
                    profile.colorGrading.settings = colorGrd;
                }).id;
            }

            shield.SetActive(true);

            shieldSlider.value = 1;
            shieldSlider.gameObject.SetActive(true);

            // When the shield ends, the loop stops, the temperature goes back to 0 and the siren,
            // raised to 0.7 above, is muted.
            shieldID = LeanTween.value(1, 0, shieldDuration).setOnUpdate((float newValue) => {
                shieldSlider.value = newValue;

            }).setOnComplete(() => {
                shield.SetActive(false);
                shieldSlider.gameObject.SetActive(false);
                LeanTween.cancel(temperatureLoopID);
                colorGrd.basic.temperature = 0f;
                profile.colorGrading.settings = colorGrd;
                sirenSound.volume = 0f;

            }).id;

        }
    }
}
