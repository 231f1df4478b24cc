// Stand-in for Unity's scene manager, Tilemaps and UI and for TextMeshPro: not Unity, only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action[] scenesInBuild; // The host's builders of the build's scenes, by build index.
        internal static int? loading;

        public static void LoadScene(int sceneBuildIndex) { loading = sceneBuildIndex; } // Built before the next frame.
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase { }

    public class Tilemap : Component
    { // Cells of one unit from the origin.
        private readonly Dictionary<Vector3Int, TileBase> cells = new Dictionary<Vector3Int, TileBase>();

        public TileBase GetTile(Vector3Int position) { return cells.GetValueOrDefault(position); }

        public void SetTile(Vector3Int position, TileBase tile) { cells[position] = tile; }

        /// <summary>
        /// One-unit cells from the origin only, unlike Unity's, which follows the parent Grid's
        /// layout.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            return new Vector3Int((int)MathF.Floor(worldPosition.x), (int)MathF.Floor(worldPosition.y), 0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite overrideSprite;
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public Color32 color;
        public string text { get; private set; } = "";

        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }
    }
}
