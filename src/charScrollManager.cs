using UnityEngine;

public class charScrollManager : MonoBehaviour {

    // The character models on the player, in the order of "SelectedChar": pingu, astro, kitty,
    // ninja, beard, dog and zombie.
    [SerializeField] GameObject[] characters;

    void Start() {
        charSelected(PlayerPrefs.GetInt("SelectedChar"));
    }

    /// <summary>
    /// Saves the choice and shows only that character on the player, so powerupManager finds its
    /// rocket.
    /// </summary>
    public void charSelected(int index) {
        PlayerPrefs.SetInt("SelectedChar", index);

        for (int i = 0; i < characters.Length; i++) {
            characters[i].SetActive(i == index);
        }
    }
}
