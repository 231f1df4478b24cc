/*
 * Asset tying tile assets to a type code and crop id for MapManager's lookup.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu]
public class TileData : ScriptableObject
{
    public TileBase[] tiles;
    public int type;
    public int crop;
}
