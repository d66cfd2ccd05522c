/*
 * Spawns one pickup at Start as a child of this object, 3 units ahead in x and in a random lane.
 * The prefab is picked by a roll weighted with chances that come from upgrade levels saved in
 * PlayerPrefs, and level 1 is saved on first run.
 */
using System.Collections.Generic;
using UnityEngine;

public class pickupGenerator : MonoBehaviour {
    public List<GameObject> pickupItems;

    public Transform occupiedTile;

    int randZ;

    public float randItem;

    [HideInInspector] public float magnetChance;
    [HideInInspector] public float rocketChance;
    [HideInInspector] public float shieldChance;

    // Start is called before the first frame update
    void Start() {

        if (PlayerPrefs.HasKey("MagnetChance")) {
            // Each chance grows linearly with its saved level, e.g. MagnetChance level 3 gives
            // 0.06 + 0.02 * 2 = 0.10.
            magnetChance = 0.06f + (0.02f * (PlayerPrefs.GetInt("MagnetChance") - 1));
        } else {
            magnetChance = 0.06f;
            PlayerPrefs.SetInt("MagnetChance", 1);
        }

        if (PlayerPrefs.HasKey("RocketChance")) {
            rocketChance = 0.05f + (0.01f * (PlayerPrefs.GetInt("RocketChance") - 1));
        } else {
            rocketChance = 0.05f;
            PlayerPrefs.SetInt("RocketChance", 1);
        }

        if (PlayerPrefs.HasKey("ShieldChance")) {
            shieldChance = 0.04f + (0.01f * (PlayerPrefs.GetInt("ShieldChance") - 1));
        } else {
            shieldChance = 0.04f;
            PlayerPrefs.SetInt("ShieldChance", 1);
        }

        // Lanes are z = randZ * 3 for randZ in -4..4, since the int upper bound of Range is
        // exclusive. The loop rerolls until the lane differs from occupiedTile's z; without
        // occupiedTile, randZ stays 0.
        if (occupiedTile != null) {
            do {
                randZ = Random.Range(-4, 5);
            } while (occupiedTile.position.z == randZ * 3);
        }

        randItem = Random.value;

        //generate a random pickup item according to their chances
        if (randItem <= (1f - (magnetChance + rocketChance + shieldChance))) {
            GameObject pickUp =
                Instantiate(pickupItems[0], new Vector3(transform.position.x + 3f,
                0, randZ * 3), Quaternion.identity);
            pickUp.transform.parent = transform;
        } else if (randItem <= (1f - (magnetChance + shieldChance))) {
            GameObject pickUp =
                Instantiate(pickupItems[1], new Vector3(transform.position.x + 3f,
                0, randZ * 3), Quaternion.identity);
            pickUp.transform.parent = transform;
        } else if (randItem <= (1f - shieldChance)) {
            GameObject pickUp =
                    Instantiate(pickupItems[2], new Vector3(transform.position.x + 3f,
                    0, randZ * 3), Quaternion.identity);
            pickUp.transform.parent = transform;
        } else {
            GameObject pickUp =
                    Instantiate(pickupItems[3], new Vector3(transform.position.x + 3f,
                    0, randZ * 3), Quaternion.identity);
            pickUp.transform.parent = transform;
        }
    }

    // Update is called once per frame
    void Update() {
        // Clamping runs only after Start has already rolled, so it bounds later reads of these
        // fields, not the spawn above.
        magnetChance = Mathf.Clamp(magnetChance, 0.06f, 0.14f);
        rocketChance = Mathf.Clamp(rocketChance, 0.05f, 0.09f);
        shieldChance = Mathf.Clamp(shieldChance, 0.04f, 0.08f);
    }
}
