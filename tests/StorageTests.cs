/*
 * Round-trip level data through GameLevelHandler storage without starting a scene: a single saved
 * level, a level never saved, and reading all levels back when the saved indices leave gaps. Each
 * test builds GameLevelData in memory, marks cells, saves by index and compares what reads back.
 */
using Scrpts.Game_Level;
using Scrpts.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StorageTests : Fresh
    {
        [Fact]
        public void A_saved_level_reads_back_and_an_unsaved_one_is_fresh()
        {
            // SaveData gets the whole array and the index of the one slot to write; slots 0 and 1
            // stay null.
            GameLevelData[] levels = new GameLevelData[3];
            levels[2] = new GameLevelData();
            CellData cell = levels[2].gridData.Rows[4].Cells[7];
            cell.ObjectType = ObjectType.Laser;
            cell.LaserObject = new LaserData { Position = new Vector2Int(7, 4), Rotation = new Vector3(0, 0, 90), LaserColor = Color.red };
            levels[2].properties.pointsRequiredToUnlock = 130;
            levels[2].properties.starValues[StarType.Blue] = 70;

            GameLevelHandler.SaveData(levels, 2);
            GameLevelData read = GameLevelHandler.ReadData(2);

            CellData readCell = read.gridData.Rows[4].Cells[7];
            Assert.Equal(ObjectType.Laser, readCell.ObjectType);
            Assert.Equal(new Vector2Int(7, 4), readCell.LaserObject.Position);
            Assert.Equal(90f, readCell.LaserObject.Rotation.z);
            Assert.True(readCell.LaserObject.LaserColor == Color.red);
            Assert.Equal(130, read.properties.pointsRequiredToUnlock);
            Assert.Equal(70, read.properties.starValues[StarType.Blue]);

            // Level 1 was never saved, so it reads as a new level: 100 points required and empty
            // cells.
            GameLevelData never = GameLevelHandler.ReadData(1);
            Assert.Equal(100, never.properties.pointsRequiredToUnlock);
            Assert.Equal(ObjectType.None, never.gridData.Rows[4].Cells[7].ObjectType);
        }

        [Fact]
        public void Reading_all_levels_gives_back_every_level_saved_across_gaps_in_the_numbering()
        {
            int[] saved = { 0, 2, 5 };
            GameLevelData[] levels = new GameLevelData[6];
            foreach (int i in saved)
            {
                levels[i] = new GameLevelData();
                // Each level marks cells that depend on i in all three grids, so a level read into
                // the wrong slot would fail.
                levels[i].gridData.Rows[i].Cells[1].ObjectType = ObjectType.Laser;
                levels[i].inventoryData.Rows[0].Cells[i].ObjectType = ObjectType.Star;
                levels[i].shopData.Rows[1].Cells[i].ObjectType = ObjectType.Mirror;
                GameLevelHandler.SaveData(levels, i);
            }

            // The read array reaches index 5 although slots 1, 3 and 4 were never saved.
            GameLevelData[] read = GameLevelHandler.ReadData();

            foreach (int i in saved)
            {
                Assert.Equal(ObjectType.Laser, read[i].gridData.Rows[i].Cells[1].ObjectType);
                Assert.Equal(ObjectType.Star, read[i].inventoryData.Rows[0].Cells[i].ObjectType);
                Assert.Equal(ObjectType.Mirror, read[i].shopData.Rows[1].Cells[i].ObjectType);
            }
            // The gap at 1 reads back as an empty level rather than null.
            Assert.Equal(ObjectType.None, read[1].shopData.Rows[1].Cells[1].ObjectType);
        }
    }
}
