using UnityEngine;

public class levelGenerator : MonoBehaviour {

    public GameObject[] rows;
    [SerializeField] float tileSize = 3f;

    /// <summary>
    /// Lays the rows that a flight passes over: one a tile, from the first tile past x, for
    /// distance tiles. Each row's own scripts fill it.
    /// </summary>
    public void Fly(int distance, float x) {
        int firstTile = Mathf.FloorToInt(x / tileSize) + 1;

        for (int i = 0; i < distance; i++) {
            var row = Instantiate(rows[Random.Range(0, rows.Length)], new Vector3((firstTile + i) * tileSize, 0, 0), Quaternion.identity);
            row.transform.parent = transform;
        }
    }
}
