/*
 * Checks level selection through the Play harness. Scene 1 colours the level buttons from the
 * progress saved with PlayerHandler.SaveData. Scene 2 edits levels, and the tests read them back
 * with GameLevelHandler.ReadData. Title gives the Title text under the button path that Button
 * builds for a level index.
 */
using Scrpts.Game_Level;
using Scrpts.UI;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelTests : Play
    {
        private static TMP_Text Title(int index) => Get<TMP_Text>(Button(index) + "/Title");

        [Fact]
        public void Level_buttons_show_progress_and_a_locked_level_is_refused_in_play()
        {
            // Level 0 is completed and level 1 was played last. Levels 2 and 27 are unlocked and
            // level 26 is completed, which gives one level of each colour on both pages.
            PlayerHandler.SaveData(new PlayerData { UnlockedLevels = { 1, 2, 27 }, CompletedLevels = { 0, 26 }, LastLevel = 1 });
            Start(1);
            Run("wait 0.2");

            // A title shows its index plus one.
            Assert.Equal("1", Title(0).text);
            Assert.Equal("25", Title(24).text);
            // The expected colours are green for completed, white for the current level, yellow
            // for unlocked and red for locked.
            Assert.True(Title(0).color == Color.green);
            Assert.True(Title(1).color == Color.white);
            Assert.True(Title(2).color == Color.yellow);
            Assert.True(Title(3).color == Color.red);

            // The next page starts at index 25, and the same colour rules hold there for 26, 27
            // and 28.
            Run("click Canvas/Levels/Next", "wait 0.1");
            Assert.True(Title(26).color == Color.green);
            Assert.True(Title(27).color == Color.yellow);
            Assert.True(Title(28).color == Color.red);

            // Clicks on the locked levels 28 and 3 leave level 1 selected. A click on the unlocked
            // level 2 selects it and saves it as LastLevel.
            Run($"click {Button(28)}", $"click {Button(3)}");
            Assert.Equal(1, Level.GameLevelIndex);
            Run($"click {Button(2)}");
            Assert.Equal(2, Level.GameLevelIndex);
            Assert.Equal(2, Player.Instance.Data.LastLevel);
        }

        [Fact]
        public void Every_page_loads_its_own_levels_up_to_the_thousandth_in_the_editor()
        {
            Start(2);
            Run("wait 0.2", "click Canvas/Levels/Next", "wait 0.1");

            Assert.Equal("26", Title(25).text);
            Assert.True(Title(25).color == Color.yellow);
            Run($"click {Button(49)}");
            Assert.Equal(49, Level.GameLevelIndex);
            Assert.True(Title(49).color == Color.white);

            // Two Previous clicks from the second page wrap round to the last page, which holds
            // level 999.
            Run("click Canvas/Levels/Previous", "click Canvas/Levels/Previous", "wait 0.1");
            Assert.Equal("000", Title(999).text);
            // One RequiredUp shows 110 for level 999, and the test expects the same text after a
            // click on 998.
            Run($"click {Button(999)}", "click Canvas/Options/RequiredUp", "wait 0.1");
            Assert.Equal(999, Level.GameLevelIndex);
            Assert.Equal("points: 0 \n required: 110", Get<TMP_Text>("Canvas/Points").text);
            Run($"click {Button(998)}", "wait 0.1");
            Assert.Equal("points: 0 \n required: 110", Get<TMP_Text>("Canvas/Points").text);
        }

        [Fact]
        public void A_level_switch_saves_the_level_and_rebuilds_the_next_one_from_storage()
        {
            Start(2);
            Run("wait 0.2", "drag Canvas/Palette/0/0/0 Canvas/Grid/10/5", "click Canvas/Options/Rotate45/Right", "drag Canvas/Palette/2/1/0 Canvas/Backpack/1/2");

            // Switching levels saves level 0 first: the grid slot empties and storage holds the
            // laser at 10/5.
            Run($"click {Button(1)}", "wait 0.1");
            Assert.Equal(0, Find("Canvas/Grid/10/5").transform.childCount);
            Assert.Equal(ObjectType.Laser, GameLevelHandler.ReadData(0).gridData.Rows[10].Cells[5].ObjectType);

            // Rebuilt from storage, the laser keeps its 45 degrees but is fixed on the grid, and
            // its beam has just two points. The star in the backpack stays editable.
            Run($"click {Button(0)}", "wait 0.1");
            GameObject laser = Find("Canvas/Grid/10/5/0");
            Assert.Equal(45f, laser.transform.eulerAngles.z, 2);
            Assert.False(laser.GetComponent<Scrpts.UI.Drag___Drop_System.ObjectUIExtension>().EditableObject);
            Assert.Equal(2, Get<LineRenderer>("Canvas/Grid/10/5/0/System").positionCount);
            Assert.Equal("RedStar(Clone)", Find("Canvas/Backpack/1/2/0").name);
            Assert.True(Find("Canvas/Backpack/1/2/0").GetComponent<Scrpts.UI.Drag___Drop_System.ObjectUIExtension>().EditableObject);
        }

        [Fact]
        public void The_editor_steps_required_points_and_star_rewards_keeps_them_above_zero_and_saves_them()
        {
            Start(2);
            // Required points move in steps of 10 and stop at 10, since twelve steps down from 110
            // would pass zero.
            Run("wait 0.2", "click Canvas/Options/RequiredUp");
            Assert.Equal(110, GameLevel.GetPointsRequiredToUnlock(0));
            for (int i = 0; i < 12; i++) { Run("click Canvas/Options/RequiredDown"); }
            Assert.Equal(10, GameLevel.GetPointsRequiredToUnlock(0));

            // The red reward also stops at 10 after five steps down, and one step up gives 20. One
            // step up takes rainbow to 60.
            for (int i = 0; i < 5; i++) { Run("click Canvas/StarValues/Red/Down"); }
            Assert.Equal("value: 10", Get<TMP_Text>("Canvas/StarValues/Red/Text").text);
            Run("click Canvas/StarValues/Red/Up", "click Canvas/StarValues/Rainbow/Up");
            Assert.Equal("value: 20", Get<TMP_Text>("Canvas/StarValues/Red/Text").text);

            // Switching to another level saves the edited values.
            Run($"click {Button(1)}");
            GameLevelProperties saved = GameLevelHandler.ReadData(0).properties;
            Assert.Equal(10, saved.pointsRequiredToUnlock);
            Assert.Equal(20, saved.starValues[StarType.Red]);
            Assert.Equal(60, saved.starValues[StarType.Rainbow]);
        }
    }
}
