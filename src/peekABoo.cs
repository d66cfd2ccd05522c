using UnityEngine;

public class peekABoo : MonoBehaviour
{
    public GameObject[] followers;
    int i = 0;

    // Start is called before the first frame update
    void Start()
    {
        // The first peek comes after 1 s, then one every 4 s.
        InvokeRepeating("peek", 1f, 4f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void peek() {
        LeanTween.scale(followers[i], new Vector3(150f, 150f, 150f), .2f);
        // The shrink starts after 2 s, so each follower shows for about 2 s of its 4 s turn.
        LeanTween.scale(followers[i], new Vector3(0f, 0f, 0f), .2f).setDelay(2.0f);

        // The index wraps to 0 after the last entry; an empty followers array throws on
        // followers[i].
        if(i == followers.Length - 1) {
            i = 0;
        }
        else {
            i++;
        }
    }


}
