/*
 * Turns this ground piece at Start to 0, 90 or 180 degrees about y, keeping x at -90 and z
 * unchanged; Range(1, 4) yields 1 to 3.
 */
using UnityEngine;

public class randomRotateGroundOnStart : MonoBehaviour {
    float ret = 0;
    void Start() {
        transform.rotation = Quaternion.Euler(-90, generateRandom(), transform.eulerAngles.z);
    }

    float generateRandom() {
        switch (Random.Range(1, 4)) {
            case 1:
                ret = 0;
                break;
            case 2:
                ret = 90;
                break;
            case 3:
                ret = 180;
                break;
        }

        return ret;
    }
}
