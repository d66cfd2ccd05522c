/*
 * Handles a follower in the player's chain being hit by the car: the follower whose name ends in
 * the hit index and every higher-numbered one is disabled at once, then the coroutine plays their
 * deaths one by one, lowers the player's follower count and destroys them. Followers are found by
 * the name "Follower" plus their number, and the count lives on the player's movement component,
 * so both must stay in step. Each kill also adds to the score manager's followersDied and shakes
 * the main camera.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class followerCollision : MonoBehaviour
{
    public GameObject bornEffect;
    public GameObject dieEffect;
    public GameObject myCamera;
    public int whichFollowerGotHit;

    [SerializeField]
    scoreManager scoreMng;

    public bool isAlive;

    public AudioSource hitSound;
    
    void Start()
    {
        Instantiate(bornEffect, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.identity);

        myCamera = Camera.main.gameObject;

        isAlive = true;

        scoreMng = GameObject.Find("Player").GetComponent<scoreManager> ();
    }

    void OnTriggerEnter(Collider other)
    {
        if (isAlive)
        {
            if (other.name == "carCollision")
            {
                // "Follower" is eight characters, so the number starts at index 8: "Follower12"
                // gives 1*10+2 = 12, while "Follower7" reads only index 8.
                if (gameObject.name.Length == 10)
                {
                    whichFollowerGotHit = (int)(char.GetNumericValue(this.gameObject.name[8]) * 10 + char.GetNumericValue(this.gameObject.name[9]));
                } else {
                    whichFollowerGotHit = (int)(char.GetNumericValue(this.gameObject.name[8]));
                }

                followerGotHit(0, whichFollowerGotHit);
            }
        }
    }

    public void followerGotHit(float delay, int which)
    {
        // Runs inclusive up to the current count, freezing this follower and all behind it so they
        // stop moving and cannot trigger another hit before their delayed destruction.
        for (int i = which; i <= GameObject.Find("Player").GetComponent<movement>().followerCount; i++)
        {
            var toDestroy = GameObject.Find("Follower" + i.ToString());
            toDestroy.GetComponent<BoxCollider>().enabled = false;
            toDestroy.GetComponent<followerCollision>().isAlive = false;
            toDestroy.GetComponent<moveToWaypoint>().enabled = false;
        }

        StartCoroutine(destroyAfterSeconds(delay, which));
    }

    public IEnumerator destroyAfterSeconds(float delay,int gotHit)
    {
        // The count is read before the wait so the range stays fixed even if the count changes
        // meanwhile.
        int fCount = GameObject.Find("Player").GetComponent<movement>().followerCount;

        yield return new WaitForSeconds(delay);

        for (int i = gotHit; i <= fCount; i++)
        {
            if (GameObject.Find("Follower" + i.ToString()) != null)
            {
                var toDestroy = GameObject.Find("Follower" + i.ToString());
                Instantiate(toDestroy.GetComponent<followerCollision>().dieEffect,
                toDestroy.transform.position + new Vector3(0, 0.1f, 0), Quaternion.identity);

                toDestroy.GetComponentInChildren<MeshRenderer>().enabled = false;

                hitSound.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
                hitSound.Play();
                
                cameraShake();

                // The 0.2 second pause per follower makes the chain burst in sequence rather than
                // all at once.
                yield return new WaitForSeconds(0.2f);
            }
        }

        // Followers below the hit one survive: hitting 3 of 5 leaves a count of 2.
        GameObject.Find("Player").GetComponent<movement>().followerCount = gotHit - 1;
        for (int i = gotHit; i <= fCount; i++)
        {
            // One death is counted per index in the range, whether or not that object was still
            // found.
            scoreMng.followersDied++;
            Destroy(GameObject.Find("Follower" + i.ToString()));
        }
    }

    private void cameraShake()
    {
        StartCoroutine(Camera.main.transform.parent.GetComponent<PerlinShake>().Shake(0.2f, 2f, 2f));
    }
}
