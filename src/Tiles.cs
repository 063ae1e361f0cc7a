/*
 * Builds a square field of tiles one step per frame, then handles clicks on it. Start derives the
 * corner tiles from tilesNumber and tileSize and sizes the ground plane; while spawnando is set,
 * each Update calls spawnar, which walks the grid row by row spawning a random prop per tile, then
 * walks a grid enlarged by the safe zone, placing a cliff on every third border cell. Clicks go to
 * a Cama, a tile's Placeble, or a Placeble hit directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tiles : MonoBehaviour
{
    public Inventario inventario;

    [SerializeField]
    public List<Tile> tiles = new List<Tile>();

    public Vector2 tilesNumber;

    public Camera mainCamera;

    public GameObject arvore;
    public GameObject pedra;
    public GameObject grama;
    public GameObject cenoura;
    public GameObject groundPlane;
    public GameObject cliff;

    public float tileSize = 1;

    private Vector2 tileindex;
    private Vector2 clifftileindex;

    private Vector2 firstTile;
    private Vector2 lastTile;

    public int groundSafezoneSize;
    private int cliffAvoid;
    private bool spawnando = true;

    // Start is called before the first frame update
    void Start()
    {
        // Corners are centred on the origin: tilesNumber (10, 10) with tileSize 1 gives firstTile
        // (-5, -5) and lastTile (5, 5), so the walk covers 11 by 11 positions.
        firstTile = new Vector2((-tilesNumber.x / 2) * tileSize, -tilesNumber.y / 2 * tileSize);
        lastTile = new Vector2(tilesNumber.x / 2 * tileSize, tilesNumber.y / 2 * tileSize);
        tileindex = firstTile;

        // With 10 tiles of size 1 and a margin of 5, each horizontal scale is (10 + 5 × 2) × 0.1 =
        // 2; the margin is added on both sides.
        groundPlane.transform.localScale = new Vector3(((tilesNumber.x * tileSize) + (groundSafezoneSize * 2)) * 0.1f, 1f, ((tilesNumber.y * tileSize) + (groundSafezoneSize * 2)) * 0.1f);

        // The cliff cursor starts one margin below and left of the first tile, (-10, -10) for the
        // numbers above.
        clifftileindex = firstTile - new Vector2(groundSafezoneSize, groundSafezoneSize);
    }

    //Criar uma grelha com os tiles estáticos

    private void spawnar()
    {
        Tile tile = new Tile();

        // The last tile is added once; the calls of the cliff walk that follow add no tile.
        if (tiles.Count == 0 || tiles[tiles.Count - 1].tilePosition != lastTile)
        try
        {
            tile.tilePosition = tileindex;
            // Random.Range with two ints returns 0 to 99, so the thresholds give about 2% trees,
            // 3% rocks, 45% grass and 50% empty tiles.
            float val = Random.Range(0,100);
            if (val < 2) //arvore
            {
                tile.tileObject = Instantiate(arvore, new Vector3(tile.tilePosition.x, 0, tile.tilePosition.y), arvore.transform.rotation);
            }
            else if (val < 5)//pedra
            {
                tile.tileObject = Instantiate(pedra, new Vector3(tile.tilePosition.x, 0, tile.tilePosition.y), pedra.transform.rotation);
            }
            else if(val < 50)//grama
            {
                tile.tileObject = Instantiate(grama, new Vector3(tile.tilePosition.x, 0, tile.tilePosition.y), grama.transform.rotation);
            }
            else
            {
                tile.tileObject = null;
            }

            tiles.Add(tile);
        }
        catch
        {
            Debug.Log("catch");
        }



        // Once the tile cursor sits on lastTile it stays there, and each later call advances the
        // cliff cursor instead.
        if (tileindex == lastTile)
        {
            if (clifftileindex.x == firstTile.x - groundSafezoneSize ||
                clifftileindex.x == lastTile.x + groundSafezoneSize ||
                clifftileindex.y == lastTile.y + groundSafezoneSize ||
                clifftileindex.y == firstTile.y - groundSafezoneSize)
            {

                cliffAvoid += 1;

                // The counter reaches 3 on every third border cell, a cliff spawns there and the
                // count restarts at zero.
                if (cliffAvoid >= 3)
                {

                    Instantiate(cliff, new Vector3(clifftileindex.x, 0, clifftileindex.y), cliff.transform.rotation);
                    Debug.Log("Cliff");
                    cliffAvoid = 0;
                }

            }

            if (clifftileindex.x != lastTile.x + groundSafezoneSize)
            {
                clifftileindex = new Vector2(clifftileindex.x + tileSize, clifftileindex.y);
            }
            else
            {

                clifftileindex = new Vector2(firstTile.x - groundSafezoneSize, clifftileindex.y + tileSize);

            }

            // Reaching the far corner ends the walk, so that corner cell is never itself checked
            // for a cliff.
            if (clifftileindex == new Vector2(lastTile.x + groundSafezoneSize, lastTile.y + groundSafezoneSize))
            {
                spawnando = false;
            }
        }
        else
        {

            if (tileindex.x != lastTile.x)
            {
                tileindex = new Vector2(tileindex.x + tileSize, tileindex.y);
            }
            else
            {

                tileindex = new Vector2(firstTile.x, tileindex.y + tileSize);

            }
        }



    }

    public Tile getTile(Vector3 position)
    {

        foreach (Tile tile in tiles)
        {

            // The tile's height is replaced by the query's, so only horizontal distance counts;
            // the first tile within half a tileSize wins, and null means none is that close.
            if (Vector3.Distance(position, new Vector3(tile.tilePosition.x, position.y, tile.tilePosition.y)) <= tileSize / 2)
            {

                return tile;
            }
        }

        return null;
    }

    // Update is called once per frame
    void Update()
    {

        if (spawnando)
        {

            spawnar();
        }

        RaycastHit hit;

        if (Input.GetMouseButtonDown(0) &&
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f))
        {
            try
            {
                // Without a Cama, cama is null and Dormir throws, which sends the click to the
                // catch that handles tiles.
                Cama cama = hit.transform.GetComponent<Cama>();
                cama.Dormir();
            }
            catch
            {
                //checar se tem Tile e Placáveis
                if (getTile(hit.point) != null)
                {
                    Debug.Log("hadPlaceble");
                    try //Maior precisão
                    {
                        // Throws when the tile has no object or its object has no Placeble, which
                        // leads to the catch where an empty tile can be planted with a cenoura
                        // when the selected item's index is 3.
                        getTile(hit.point).tileObject.GetComponent<Placeble>().Interagir(inventario.selectectItem.GetComponent<Item>().index);
                    }
                    catch //Menor precisão, pisos
                    {
                        if (inventario.selectectItem.GetComponent<Item>().index == 3)
                        {
                            getTile(hit.point).tileObject = Instantiate(cenoura, new Vector3(getTile(hit.point).tilePosition.x, 0, getTile(hit.point).tilePosition.y), cenoura.transform.rotation);
                        }
                    }
                }
                // Ground between or outside the tiles has no Placeble.
                else if (hit.collider.gameObject.GetComponent<Placeble>() != null)
                {
                    hit.collider.gameObject.GetComponent<Placeble>().Interagir(0);
                }
            }
        }
    }
}
