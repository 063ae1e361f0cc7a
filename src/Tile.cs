/*
 * Serializable pairing of a 2D tile position with its scene object.
 */
using UnityEngine;

[System.Serializable]
public class Tile{
    public Vector2 tilePosition;
    public GameObject tileObject;
}
