/*
 * Runs the farm tilemap. It maps each tile asset to its TileData, grows planted crops on a
 * repeating 0.1-second timer, and turns left clicks into hoeing, planting, opening the shop or
 * harvesting. Planted crops live in three parallel lists (cropTilePos, tick, growthStage) that
 * share one index and must always be added to and removed from together. Coins, inventory, the
 * selected card and the shop flag come from PlayerManager. Crop tiles sit in cropTiles as three
 * stages per crop, at index stage + 3 * crop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class MapManager : MonoBehaviour
{
    [SerializeField] private Tilemap map;
    public Tile[] groundTiles;
    public Tile[] cropTiles;
    public List<TileData> tileDatas;
    public List<Vector3Int> cropTilePos;
    public List<int> tick;
    public List<int> growthStage;
    /// <summary>
    /// Keyed by tile asset. Dictionary.Add throws if one tile appears in two TileData entries.
    /// </summary>
    private Dictionary<TileBase, TileData> dataFromTiles;
    public PlayerManager PlayerManager;

    private void Awake()
    { // Called before first frame update.
        dataFromTiles = new Dictionary<TileBase, TileData>();
        foreach (var tileData in tileDatas)
        {
            foreach (var tile in tileData.tiles)
            {
                dataFromTiles.Add(tile, tileData);
            }
        }
    }

    void Start()
    { // Called on first frame.
        // Starts a timer chain that tickUpdate keeps alive by rescheduling itself.
        Invoke("tickUpdate", 0.1f);
    }

    void tickUpdate()
    { // Called every 0.1 seconds.
        for (int i = 0; i < cropTilePos.Count; i++)
        {
            // Stage 2 is fully grown, so it stops counting and waits for harvest.
            if (growthStage[i] != 2)
            {
                TileBase lookingAt = map.GetTile(cropTilePos[i]);
                // The crop id is read from whatever tile now sits at the position, so every stage
                // tile's TileData must carry the right crop.
                int cType = dataFromTiles[lookingAt].crop;

                tick[i]++;
                if (cType == 0)
                { // wheat
                    // 70 ticks of 0.1 s is about 7 s per stage, so wheat is ripe after about 14 s.
                    // Pumpkin's 600 ticks take 60 s per stage.
                    if (tick[i] == 70)
                    {
                        growthStage[i]++;
                        // E.g. carrot (crop 1) reaching stage 1 shows cropTiles[1 + 3] =
                        // cropTiles[4].
                        map.SetTile(cropTilePos[i], cropTiles[growthStage[i] + 3 * cType]);
                        tick[i] = 0;
                    }
                }
                else if (cType == 1)
                { // carrot
                    if (tick[i] == 150)
                    {
                        growthStage[i]++;
                        map.SetTile(cropTilePos[i], cropTiles[growthStage[i] + 3 * cType]);
                        tick[i] = 0;
                    }
                }
                else if (cType == 2)
                { // potato
                    if (tick[i] == 250)
                    {
                        growthStage[i]++;
                        map.SetTile(cropTilePos[i], cropTiles[growthStage[i] + 3 * cType]);
                        tick[i] = 0;
                    }
                }
                else if (cType == 3)
                { // eggplant
                    if (tick[i] == 450)
                    {
                        growthStage[i]++;
                        map.SetTile(cropTilePos[i], cropTiles[growthStage[i] + 3 * cType]);
                        tick[i] = 0;
                    }
                }
                else if (cType == 4)
                { // pumpkin
                    if (tick[i] == 600)
                    {
                        growthStage[i]++;
                        map.SetTile(cropTilePos[i], cropTiles[growthStage[i] + 3 * cType]);
                        tick[i] = 0;
                    }
                }
            }
        }
        // Rescheduled only after the loop finishes, so ticks never overlap.
        Invoke("tickUpdate", 0.1f);
    }

    void Update()
    { // Called every frame.
        if (Input.GetKeyDown(KeyCode.Mouse0) && !PlayerManager.inShop)
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int gridPos = map.WorldToCell(mousePos);
            bool inBound = true;

            // Screen-pixel clicks in the lower-left 500 by 240 area are ignored while a card is
            // selected, so choosing a card does not also act on the map.
            if (Input.mousePosition.x < 500 && Input.mousePosition.y < 240 && PlayerManager.getSelectedItem() != -1)
            { // no where near card hand!
                inBound = false;
            }

            if (inBound)
            {
                TileBase lookingAt = map.GetTile(gridPos);
                int index = -1;
                if (cropTilePos.Contains(gridPos))
                {
                    index = cropTilePos.IndexOf(gridPos);
                }
                // Types used here: 0 takes the hoe, 1 takes seeds, 4 opens the shop, and 5 is
                // harvested when grown.
                int tType = lookingAt != null && dataFromTiles.ContainsKey(lookingAt) ? dataFromTiles[lookingAt].type : -1; // -1 no tile.

                // Item 0 is the hoe. getSelectedItem is checked before getInventory, so
                // getInventory is only reached with a card selected.
                if (PlayerManager.getHoeUses() > 0 && PlayerManager.getSelectedItem() == 0 && PlayerManager && PlayerManager.getInventory() > 0 && tType == 0)
                { // hoe clicking on grass.
                    map.SetTile(gridPos, groundTiles[1]);
                    PlayerManager.decreaseInventory();
                }

                // Item i + 1 plants crop i at stage 0, e.g. item 3 (i = 2) places cropTiles[6].
                // The selected item is a single value, so at most one pass matches.
                for (int i = 0; i < 5; i++)
                { // wheat carrot potatoe eggplant pumpkin.
                    if (PlayerManager.getSelectedItem() == i + 1 && PlayerManager.getInventory() > 0 && tType == 1)
                    {
                        // The tile is replaced here, but tType was read beforehand, so the checks
                        // below still use the old type.
                        map.SetTile(gridPos, cropTiles[3 * i]);
                        cropTilePos.Add(gridPos);
                        tick.Add(0);
                        growthStage.Add(0);
                        PlayerManager.decreaseInventory();
                    }
                }

                if (tType == 4)
                { // clicking on crop shop.
                    PlayerManager.activeShop();
                }

                // Pick up tiles.
                if (tType == 5 && growthStage[index] == 2)
                { // fully grown crop.
                    int crop = dataFromTiles[lookingAt].crop;

                    // Harvesting crop c pays coins and gives back one card of item c + 1, the seed
                    // for that crop. E.g. potato (2) gives 15 coins and one item-3 card.
                    switch (crop)
                    {
                        case 0:
                            PlayerManager.addCoins(2);
                            PlayerManager.addToInventory(1);
                            break;
                        case 1:
                            PlayerManager.addCoins(5);
                            PlayerManager.addToInventory(2);
                            break;
                        case 2:
                            PlayerManager.addCoins(15);
                            PlayerManager.addToInventory(3);
                            break;
                        case 3:
                            PlayerManager.addCoins(30);
                            PlayerManager.addToInventory(4);
                            break;
                        case 4:
                            PlayerManager.addCoins(50);
                            PlayerManager.addToInventory(5);
                            break;

                    }
                    map.SetTile(gridPos, groundTiles[1]);
                    // The same index is removed from all three lists to keep them aligned.
                    cropTilePos.RemoveAt(index);
                    tick.RemoveAt(index);
                    growthStage.RemoveAt(index);
                }
            }
        }
    }
}
