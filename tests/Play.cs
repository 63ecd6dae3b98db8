using System;
using System.Linq;
using Example;
using Scrpts.Game_Level;
using Scrpts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests
{
    /// <summary>
    /// Plays the scenes as the start builds them, with the start's actions; the end of a test quits.
    /// </summary>
    public abstract class Play : Fresh
    {
        protected static void Start(int scene) => Host.Start(scene);

        protected static string Run(params string[] actions) => string.Concat(actions.Select(Host.Run));

        protected static GameObject Find(string path) => Host.Find(path);

        protected static T Get<T>(string path) => Find(path).GetComponent<T>();

        protected static int Scene => SceneManager.GetActiveScene().buildIndex;

        protected static GameLevel Level => UnityEngine.Object.FindObjectsOfType<GameLevel>().Single();

        /// <summary>
        /// The level button of a level index: page, row and cell of 5 x 5 pages.
        /// </summary>
        protected static string Button(int index) => $"Canvas/Levels/LevelButtons/{index / 25}/Container/{index % 25 / 5}/{index % 5}";

        /// <summary>
        /// Stores an object in a level's cell, where the start lays that cell out on screen.
        /// </summary>
        protected static void Put(GameLevelData level, string container, int row, int col, string kind, float rotation = 0, bool editable = false)
        {
            (RowData[] rows, float x, float y) = container == "Grid" ? (level.gridData.Rows, 960f, 540f) : container == "Backpack" ? (level.inventoryData.Rows, 270f, 860f) : (level.shopData.Rows, 1650f, 860f);
            Vector3 world = new Vector3(x + (col - (rows[0].Cells.Length - 1) / 2f) * Scenes.Cell, y - (row - (rows.Length - 1) / 2f) * Scenes.Cell, 0);
            Vector2Int position = new Vector2Int(col, row);
            Vector3 turn = new Vector3(0, 0, rotation);
            CellData cell = rows[row].Cells[col];
            cell.Editable = editable;
            if (kind.EndsWith("Laser"))
            {
                Color color = (Color)typeof(Color).GetProperty(kind.Replace("Laser", "").ToLower()).GetValue(null);
                cell.ObjectType = ObjectType.Laser;
                cell.LaserObject = new LaserData { Position = position, WorldPosition = world, Rotation = turn, LaserColor = color };
            }
            else if (kind == "Mirror")
            {
                cell.ObjectType = ObjectType.Mirror;
                cell.MirrorObject = new MirrorData { Position = position, WorldPosition = world, Rotation = turn, MirrorType = MirrorType.Flat };
            }
            else
            {
                cell.ObjectType = ObjectType.Star;
                cell.StarObject = new StarData { Position = position, WorldPosition = world, Rotation = turn, Type = Enum.Parse<StarType>(kind.Replace("Star", "")) };
            }
        }

        protected static void Store(int index, GameLevelData level)
        {
            GameLevelData[] levels = new GameLevelData[index + 1];
            levels[index] = level;
            GameLevelHandler.SaveData(levels, index);
        }

        /// <summary>
        /// A captured star hides its image.
        /// </summary>
        protected static bool Captured(string path) => Get<UnityEngine.UI.Image>(path).color.a == 0f;

        public override void Dispose()
        {
            if (Engine.Running)
            {
                // A GameLevel destroyed before it has selected its level throws in OnDestroy and
                // leaves its static handlers behind, so the level gets its frames first.
                Run("wait 0.1");
                Application.Quit();
                Engine.Frame();
            }
            base.Dispose();
        }
    }
}
