using UnityEngine;

// Only the type of powerupManager's serialized field; nothing calls it.
public class TerrainPositioner : MonoBehaviour {
}
