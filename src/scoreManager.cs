/*
 * Tracks a run's score, combo, coins and best score on the player object, and turns trigger
 * contacts into rewards. The trigger handlers sort colliders by tag, play a sound, pop a tweened
 * bonus label and call AddScore. AddScore raises currentScore, animates the score label through
 * the countToInSeconds coroutine and, once the score passes a rising threshold, opens a timed
 * powerup offer. Update keeps combo and maxFollowers in step with the movement script's follower
 * count and saves any new best score to PlayerPrefs. The offer's buttons call buyPowerup, which
 * spawns the chosen prefab and takes its price from the stored coin total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class scoreManager : MonoBehaviour
{
    public movement movementScript;
    public TextMeshProUGUI scoreText;
    [SerializeField]
    private TextMeshProUGUI bonusText;

    private Vector3 tempPos;

    public int currentScore;
    /// <summary>
    /// Stays 0 when no "HighScore" key is stored, so the first positive score becomes the best.
    /// </summary>
    private int highScore;
    /// <summary>
    /// Recomputed every frame in Update: either followerCount + 1 or a fixed 3, depending on
    /// isComboStrict.
    /// </summary>
    public int combo;
    /// <summary>
    /// Any value other than 1 makes AddScore postpone powerup offers.
    /// </summary>
    public int powerupMultiplier;

    public AudioSource coinSound;

    public bool isComboStrict;
    private bool isScoring;

    public int followersDied;
    /// <summary>
    /// Highest followerCount seen during the run; Update only ever raises it.
    /// </summary>
    public int maxFollowers;

    [SerializeField]
    private AudioSource nearMissSound;
    [SerializeField]
    private AudioSource hiddenDiscoveredSound;

    //every powerup's in-game sale buttons
    [SerializeField]
    private Button buyMagnetButton;
    [SerializeField]
    private Button buyRocketButton;
    [SerializeField]
    private Button buyShieldButton;

    [SerializeField]
    private GameObject magnetPrefab;
    [SerializeField]
    private GameObject rocketPrefab;
    [SerializeField]
    private GameObject shieldPrefab;

    //when the coinDoubler is set to 1 it activates the calculation of a double coin
    public int coinDoubler;

    /// <summary>
    /// Coins picked up this run, counted from zero in Start; kept apart from the stored
    /// "TotalCoins" that pays for in-game powerups.
    /// </summary>
    public int currentCoins;
    public TextMeshProUGUI coinText;

    [SerializeField]
    private GameObject powerupOffer;

    /// <summary>
    /// The score must exceed this before the next powerup offer, and it grows each time it is
    /// crossed.
    /// </summary>
    int offerIncr = 2000;
    /// <summary>
    /// The three prices are compared against, and subtracted from, the stored "TotalCoins".
    /// </summary>
    int inGameMagnetCost = 1500;
    int inGameRocketCost = 6500;
    int inGameShieldCost = 3500;
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("CoinDoubler"))
            PlayerPrefs.SetInt("CoinDoubler", 0); // at the first opening of the game the value of CoinDoubler is 0 so that program don't encounter null error on the first GetCoinDoubler() method.

        GetCoinDoubler(); // get the value of CoinDoubler
    }

    public void GetCoinDoubler()
    {
        coinDoubler = PlayerPrefs.GetInt("CoinDoubler");
    }

    void Start()
    {
        // The offer panel starts hidden at zero scale; OfferPowerups tweens it up to 0.8 and back
        // down.
        powerupOffer.transform.localScale = Vector3.zero;

        maxFollowers = 0;
        followersDied = 0;
        currentCoins = 0;

        // Sets a combo before the first Update runs; for example, 2 followers give 3.
        combo = movementScript.followerCount + 1;

        if (PlayerPrefs.HasKey("HighScore"))
            highScore = PlayerPrefs.GetInt("HighScore");

        tempPos = transform.position;
        currentScore = 0;
    }

    void Update()
    {
        //set maxFollowers to get the highest score in the end
        if (movementScript.followerCount > maxFollowers)
            maxFollowers = movementScript.followerCount;

        //don't include knights in combo is isComboStrict is false
        if (!isComboStrict)
            combo = movementScript.followerCount + 1;
        //set combo to 3 of isComboStrict is true
        else
            combo = 3;

        //check for highScore
        if (currentScore > highScore)
        {
            // The best score is saved as soon as it is beaten, not at the end of the run.
            highScore = currentScore;
            PlayerPrefs.SetInt("HighScore", highScore);
        }           
    }

    /// <summary>
    /// Cancels any tweens still running on the label so a new bonus replaces the old one. It tilts
    /// the label by up to 20 degrees either way, grows it from zero to scale in 0.3 s, and shrinks
    /// it back after fadeOut seconds.
    /// </summary>
    void SetBonusText(string text, float fadeOut, Vector3 scale)
    {
        LeanTween.cancel(bonusText.gameObject);

        float randomRotation = Random.Range(-20f,20f);

        bonusText.gameObject.transform.localRotation = Quaternion.Euler(0, 0, randomRotation);
        bonusText.text = text;
        
        bonusText.gameObject.transform.localScale = Vector3.zero;

        LeanTween.scale(bonusText.gameObject, scale, 0.3f).setEaseInOutElastic().setOnComplete(
            () =>
            {
                LeanTween.scale(bonusText.gameObject, Vector3.zero, 0.3f).setDelay(fadeOut).setEaseInOutExpo();
            });
    }

    public void AddScore(float delay, int amount)
    {
        currentScore += amount;

        // Awards from 1000 to 3000 in steps of 500 get a longer count and a 1.5x pulse; for 2000
        // the count lasts 0.2 + 4 = 4.2 s and the shrink back waits 1.8 + 4 = 5.8 s.
        if(amount == 1000 || amount == 1500 || amount == 2000 || amount == 2500 || amount == 3000)
        {
            StartCoroutine(countToInSeconds(delay, scoreText, currentScore, 0.2f + amount*0.002f));

            LeanTween.scale(scoreText.gameObject, Vector3.one*1.5f, 0.8f).setEaseInOutElastic();
            // Both tweens start at the same moment, so the delay on the second keeps the label
            // enlarged while the count runs.
            LeanTween.scale(scoreText.gameObject, Vector3.one, 0.8f).setEaseInOutElastic().setDelay(1.8f+amount*0.002f);
        }
        else if (amount == 300 || amount == 500)
        {
            // Near-miss (300) and hidden-path (500) awards pulse to 1.3x; the label returns after
            // 1.4 s for 300 and 1.8 s for 500, and the count lasts 0.5 s.
            LeanTween.scale(scoreText.gameObject, Vector3.one * 1.3f, 0.8f).setEaseInOutElastic();
            LeanTween.scale(scoreText.gameObject, Vector3.one, 0.8f).setEaseInOutElastic().setDelay(0.8f + amount * 0.002f);

            StartCoroutine(countToInSeconds(delay, scoreText, currentScore, 0.5f));
        }
        else
        {
            // Any other amount gets only a 0.5 s count and no pulse.
            StartCoroutine(countToInSeconds(delay, scoreText, currentScore, 0.5f));
        }
        

        // Example: with offerIncr at 2000 and the multiplier at 1, reaching 2300 raises the
        // threshold to 2000 + 4000 = 6000 and shows the offer. With any other multiplier the
        // threshold only moves up by the award, so the check runs again on later awards.
        if((currentScore > offerIncr)) // offer a powerup when the score passes the offer threshold
        {
            if (powerupMultiplier != 1) //move the threshold on while powerupMultiplier is not back to normal
                offerIncr += amount;
            else
            {
                offerIncr += offerIncr * 2;
                OfferPowerups(); //offer the powerup only after the powerupMultiplier switch is back to normal(normal speed)
            }
        }
    }

    /// <summary>
    /// Each tag is checked in its own if. Coins are destroyed, hidden paths are only deactivated,
    /// and eggs stay in place.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        //hidden path indicator
        if (other.tag.Equals("hiddenPath"))
        {
            other.gameObject.SetActive(false);
            hiddenDiscoveredSound.Play();

            // The bonus text appears only when "Language" is stored as "en" or "tr", but the 500
            // points are awarded either way.
            if (PlayerPrefs.HasKey("Language"))
                switch (PlayerPrefs.GetString("Language"))
                {
                    case "en":
                        SetBonusText("Hidden path!\n" + "<#9AlFa9FF> " + "<size=150>+500</size></color>", 1.5f, Vector3.one * 0.9f);
                        break;
                    case "tr":
                        SetBonusText("Gizli geçit!\n" + "<#9AlFa9FF> " + "<size=150>+500</size></color>", 1.5f, Vector3.one*0.9f);
                        break;
                }

            AddScore(0.5f, 500);
        }
        //coin pickup
        if (other.tag == "coin")
        {
            coinSound.Play();
            // 0 adds one coin and 1 adds two; other values leave the count unchanged.
            if (coinDoubler == 0)
                currentCoins++;
            else if (coinDoubler == 1)
                currentCoins = currentCoins + 2;
            
            coinText.text = "x" + currentCoins.ToString();

            // Pulses the label's parent to 1.4x, then back to normal after a 0.2 s pause.
            LeanTween.scale(coinText.transform.parent.gameObject, Vector3.one * 1.4f, 0.2f).setEaseInOutElastic().setOnComplete(
            () =>
            {
                LeanTween.scale(coinText.transform.parent.gameObject, Vector3.one, 0.2f).setEaseInOutElastic().setDelay(.2f);
            });
            Destroy(other.gameObject);
        }
        //egg indicator
        if (other.tag == "egg")
        {
            // Shows the square of followerCount + 1, so 2 followers show x9; this handler only
            // displays it and adds no score.
            SetBonusText("x" + Mathf.Pow(movementScript.followerCount + 1, 2).ToString(), 3.8f, Vector3.one * 1.2f);
        }
    }

    /// <summary>
    /// A near miss counts when the player leaves the "miss" trigger, not when entering it.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        //near miss indicator
        if (other.tag.Equals("miss"))
        {
            // Each near miss plays at a random pitch between 0.7 and 1.3.
            float randomPitch = Random.Range(0.7f, 1.3f);
            nearMissSound.pitch = randomPitch;
            nearMissSound.Play();

            if (PlayerPrefs.HasKey("Language"))
                switch (PlayerPrefs.GetString("Language"))
                {
                    case "en":
                        SetBonusText("Near Miss!\n" + "<#9AlFa9FF> " + "<size=150>+300</size></color>", 1.5f, Vector3.one * 0.9f);
                        break;
                    case "tr":
                        SetBonusText("Ucuz atlattın!\n" + "<#9AlFa9FF> " + "<size=150>+300</size></color>", 1.5f, Vector3.one * 0.9f);
                        break;
                }

            AddScore(0.5f, 300);
        }
    }

    /// <summary>
    /// Each button is enabled only if the stored TotalCoins covers its price; 4000 coins enable the
    /// magnet and the shield but not the rocket. The shrink tween waits 4 s and disables every
    /// button as it starts, so the offer can't be used while it closes.
    /// </summary>
    private void OfferPowerups() //offer powerups
    {
        if (PlayerPrefs.GetInt("TotalCoins") >= inGameMagnetCost)
            buyMagnetButton.interactable = true;
        else
            buyMagnetButton.interactable = false;

        if (PlayerPrefs.GetInt("TotalCoins") >= inGameRocketCost)
            buyRocketButton.interactable = true;
        else
            buyRocketButton.interactable = false;

        if (PlayerPrefs.GetInt("TotalCoins") >= inGameShieldCost)
            buyShieldButton.interactable = true;
        else
            buyShieldButton.interactable = false;

        LeanTween.scale(powerupOffer, Vector3.one*0.8f, 0.5f);
        LeanTween.scale(powerupOffer, Vector3.zero, 0.5f).setDelay(4f).setOnStart(
            () => {
            buyMagnetButton.interactable = false;
            buyRocketButton.interactable = false;
            buyShieldButton.interactable = false;
            });
    }

    /// <summary>
    /// 1 spawns the magnet, 2 the rocket and 3 the shield, at this object's position. Every button
    /// is disabled first, so one offer allows one purchase, and other values of i only disable
    /// them. The button gating is the only coin check before the price is subtracted.
    /// </summary>
    public void buyPowerup(int i) //buy and instantiate powerup
    {
        buyMagnetButton.interactable = false;
        buyRocketButton.interactable = false;
        buyShieldButton.interactable = false;
        switch (i)
        {
            case 1:
                Instantiate(magnetPrefab, transform.position, Quaternion.identity);
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - inGameMagnetCost);
                break;

            case 2:
                Instantiate(rocketPrefab, transform.position, Quaternion.identity);
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - inGameRocketCost);

                break;

            case 3:
                Instantiate(shieldPrefab, transform.position, Quaternion.identity);
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - inGameShieldCost);
                break;
        }
    }
    /// <summary>
    /// Reads the starting number from the label itself, so the label must hold a plain integer;
    /// a count stops once a newer award changes the score, and the newer count carries on from
    /// whatever is shown.
    /// </summary>
    IEnumerator countToInSeconds(float delay, TextMeshProUGUI textObject, int to, float seconds)
    {
        yield return new WaitForSeconds(delay);

        int from = int.Parse(textObject.text);
        float value = from;
        float multiplier = 0f;

        if(from < to)
        {
            for (var i = from; value < to && to == currentScore; i++)
            {
                // The multiplier grows by deltaTime/seconds each frame, so the target is reached
                // after about `seconds`. Counting from 1000 to 1300 over 0.5 s at 60 fps adds
                // about 10 points per frame, and the ceiling plus clamp stop exactly at the
                // target.
                multiplier += Time.deltaTime / seconds;
                value = Mathf.CeilToInt(from + ((to - from) * multiplier));
                if (value >= to)
                {
                    value = to;
                }
                textObject.text = value.ToString();   
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // A falling count mirrors the rising one, using floor instead of ceiling so each step
            // still moves toward the target.
            for (var i = from; value > to && to == currentScore; i++)
            {
                multiplier += Time.deltaTime / seconds;
                value = Mathf.FloorToInt(from + ((to - from) * multiplier));
                if (value <= to)
                {
                    value = to;
                }
                textObject.text = value.ToString();
                yield return new WaitForEndOfFrame();
            }
        }
       
        
    }
}
