/*
 * Plays levels through the Play harness. Each test builds a GameLevelData with Put, stores it as
 * level 0, starts scene 1 and waits, then issues drag and click commands. It asserts on objects
 * found by path, on the points balance and on the stored cells of the current level. Paths read
 * Canvas/container/row/column/child, and Stored reads the same row and column. The expected beam
 * points fit x = column − 10 and y = 10 − row, so the laser at row 10, column 2 starts at (−8, 0).
 * No asserted beam is longer than 20.
 */
using System.Linq;
using Scrpts.Game_Level;
using Scrpts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BoardTests : Play
    {
        /// <summary>
        /// Reads positionCount and each point of the line renderer at path, drops z, and joins the
        /// points with spaces in Vector2's text form, which is how the expected strings are
        /// written. A renderer with no points gives an empty string.
        /// </summary>
        private static string Beam(string path) => string.Join(" ", Enumerable.Range(0, Get<LineRenderer>(path).positionCount).Select(i => (Vector2)Get<LineRenderer>(path).GetPosition(i)));

        /// <summary>
        /// Reads the level selected by Level.GameLevelIndex, so it shows the state the game has
        /// stored, not the scene. Any container name other than Grid or Backpack reads the shop's
        /// rows, and a row or column out of range throws.
        /// </summary>
        private static CellData Stored(string container, int row, int col)
        {
            GameLevelData data = Level.GameLevelDatas[Level.GameLevelIndex];
            RowData[] rows = container == "Grid" ? data.gridData.Rows : container == "Backpack" ? data.inventoryData.Rows : data.shopData.Rows;
            return rows[row].Cells[col];
        }

        [Fact]
        public void A_stored_laser_shines_reflects_off_a_mirror_and_stops_at_a_body_and_is_cast_again_on_a_drop()
        {
            GameLevelData level = new GameLevelData();
            // Objects put without editable are the level's fixed pieces. The mirror at column 9 is
            // turned 45, and the blue laser at row 14, column 9 sits four units below it.
            Put(level, "Grid", 10, 2, "RedLaser");
            Put(level, "Grid", 10, 9, "Mirror", 45);
            Put(level, "Grid", 14, 9, "BlueLaser", 180);
            Put(level, "Backpack", 0, 0, "Mirror", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // Traced: the beam runs 7 units right to the mirror at (−1, 0), then turns down toward
            // the blue laser at (−1, −4) and ends 0.3 short of it. That makes it 10.7 long, so it
            // stops at the body rather than running on to 20.
            Assert.Equal("(-8.00, 0.00) (-1.00, 0.00) (-1.00, -3.70)", Beam("Canvas/Grid/10/2/0/System"));

            // The backpack mirror dropped at column 5 now comes first. The expected beam turns
            // back at (−5, 0) and ends 0.3 short of its own laser at x = −8, so the drop casts the
            // beam again from the start.
            Run("drag Canvas/Backpack/0/0/0 Canvas/Grid/10/5", "wait 0.1");
            Assert.Equal("(-8.00, 0.00) (-5.00, 0.00) (-7.70, 0.00)", Beam("Canvas/Grid/10/2/0/System"));
        }

        [Fact]
        public void After_a_mirror_the_beam_ends_at_the_range_left()
        {
            GameLevelData level = new GameLevelData();
            Put(level, "Grid", 20, 3, "RedLaser", 90);
            Put(level, "Grid", 13, 3, "Mirror", 315);
            Put(level, "Grid", 13, 18, "RedStar");
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // Rotated 90, the laser points up from (−7, −10). The first 7 units reach the mirror,
            // which leaves 13, so the beam ends at x = 6.
            Assert.Equal("(-7.00, -10.00) (-7.00, -3.00) (6.00, -3.00)", Beam("Canvas/Grid/20/3/0/System"));
            // The star at column 18 sits at x = 8, two units past the end of the beam, so it must
            // stay unlit.
            Assert.False(Captured("Canvas/Grid/13/18/0"));
        }

        [Fact]
        public void Stars_of_the_beams_colour_pay_their_reward_and_complete_the_level_until_released()
        {
            GameLevelData next = new GameLevelData();
            // Level 1 needs 50 points, which is the red star reward that the balance of 50 later
            // shows, so one lit red star should unlock it.
            next.properties.pointsRequiredToUnlock = 50;
            Store(1, next);
            GameLevelData level = new GameLevelData();
            Put(level, "Grid", 10, 2, "RedLaser");
            Put(level, "Backpack", 0, 0, "RedStar", editable: true);
            Put(level, "Backpack", 0, 1, "BlueStar", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // The blue star at column 4 lies on the red beam in front of the red star at column 6.
            // The test expects it to stay unlit while the red star behind it lights.
            Run("drag Canvas/Backpack/0/1/0 Canvas/Grid/10/4", "drag Canvas/Backpack/0/0/0 Canvas/Grid/10/6", "wait 0.1");
            Assert.False(Captured("Canvas/Grid/10/4/0"));
            Assert.True(Captured("Canvas/Grid/10/6/0"));
            Assert.Equal("points: 50 \n required: 50", Get<TMPro.TMP_Text>("Canvas/Points").text);
            // Reaching the next level's 50 points marks level 0 completed and level 1 unlocked.
            Assert.Contains(0, Player.Instance.Data.CompletedLevels);
            Assert.Contains(1, Player.Instance.Data.UnlockedLevels);

            // Moving the lit star off the grid takes back its 50 points and the completion, yet
            // level 1 is expected to stay unlocked.
            Run("drag Canvas/Grid/10/6/0 Canvas/Backpack/1/1", "wait 0.1");
            Assert.False(Captured("Canvas/Backpack/1/1/0"));
            Assert.Equal("points: 0 \n required: 50", Get<TMPro.TMP_Text>("Canvas/Points").text);
            Assert.DoesNotContain(0, Player.Instance.Data.CompletedLevels);
            Assert.Contains(1, Player.Instance.Data.UnlockedLevels);

            // A lit star deleted gives its reward back.
            Run("drag Canvas/Backpack/1/1/0 Canvas/Grid/10/6", "wait 0.1");
            // Back on the grid the star lights again, which the balance of 50 confirms before the
            // delete.
            Assert.Equal(50, GameLevel.GetPointsBalance(0));
            // Delete is expected to act on the object dropped last, the star at 10/6.
            Run("click Canvas/Options/Delete", "wait 0.1");
            Assert.Equal(0, Find("Canvas/Grid/10/6").transform.childCount);
            Assert.Equal(0, GameLevel.GetPointsBalance(0));
            Assert.DoesNotContain(0, Player.Instance.Data.CompletedLevels);
        }

        [Fact]
        public void A_rainbow_star_is_lit_by_a_beam_of_any_colour()
        {
            GameLevelData level = new GameLevelData();
            Put(level, "Grid", 5, 0, "RedLaser");
            Put(level, "Grid", 5, 4, "BlueStar");
            Put(level, "Grid", 5, 8, "RainbowStar");
            Put(level, "Grid", 15, 0, "BlueLaser");
            Put(level, "Grid", 15, 8, "RainbowStar");
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // The red beam passes the blue star at column 4 without lighting it and lights the
            // rainbow star at column 8. The blue laser on row 15 lights the other rainbow star.
            Assert.False(Captured("Canvas/Grid/5/4/0"));
            Assert.True(Captured("Canvas/Grid/5/8/0"));
            Assert.True(Captured("Canvas/Grid/15/8/0"));
            // Two rainbow rewards of 50 each give 100, and the blue star adds nothing.
            Assert.Equal(100, GameLevel.GetPointsBalance(0));
        }

        [Fact]
        public void A_beam_takes_the_blend_of_its_own_colour_with_each_laser_beam_it_crosses_before_its_end()
        {
            GameLevelData level = new GameLevelData();
            Put(level, "Grid", 10, 5, "RedLaser");
            Put(level, "Grid", 14, 8, "GreenLaser", 90);
            Put(level, "Grid", 3, 12, "YellowLaser");
            Put(level, "Grid", 3, 15, "WhiteLaser");
            Put(level, "Grid", 8, 18, "MagentaLaser", 90);
            Put(level, "Backpack", 0, 0, "Mirror", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // The blend is the mean of red (1, 0, 0) and green (0, 1, 0). The red beam runs along
            // y = 0 and the green beam rises from (−2, −4), so they cross at (−2, 0).
            Color crossed = new Color(0.5f, 0.5f, 0f, 1f);
            Assert.True(crossed == Get<MeshRenderer>("Canvas/Grid/10/5/0/System/LaserSegment").material.color);
            Assert.True(crossed == Get<MeshRenderer>("Canvas/Grid/14/8/0/System/LaserSegment").material.color);
            // The mirror is moved to row 20, where no beam runs, and then moved along it, which
            // casts the beams again. The blended colours must match the first cast.
            Run("drag Canvas/Backpack/0/0/0 Canvas/Grid/20/0", "wait 0.1", "drag Canvas/Grid/20/0/0 Canvas/Grid/20/1", "wait 0.1");
            Assert.True(crossed == Get<MeshRenderer>("Canvas/Grid/10/5/0/System/LaserSegment").material.color);
            Assert.True(crossed == Get<MeshRenderer>("Canvas/Grid/14/8/0/System/LaserSegment").material.color);
            // The yellow beam from (2, 7) ends 0.3 short of the white laser at (5, 7). The magenta
            // beam rises at x = 8 and crosses row 3 past that end, so yellow keeps its own colour.
            Assert.Equal("(2.00, 7.00) (4.70, 7.00)", Beam("Canvas/Grid/3/12/0/System"));
            Assert.True(Color.yellow == Get<MeshRenderer>("Canvas/Grid/3/12/0/System/LaserSegment").material.color);
        }

        [Fact]
        public void Objects_move_between_slots_their_stored_cell_follows_and_a_refused_drop_goes_back()
        {
            GameLevelData level = new GameLevelData();
            Put(level, "Backpack", 0, 0, "Mirror", editable: true);
            Put(level, "Backpack", 0, 1, "RedLaser", editable: true);
            Put(level, "Backpack", 0, 2, "Mirror", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // Three drags run with no wait: the laser goes to the grid, then a mirror is dropped
            // at 3/4 and moved on to 3/6. This must empty both 3/4 and the backpack cell in
            // storage.
            Run("drag Canvas/Backpack/0/1/0 Canvas/Grid/1/2", "drag Canvas/Backpack/0/0/0 Canvas/Grid/3/4", "drag Canvas/Grid/3/4/0 Canvas/Grid/3/6");
            Assert.Equal(ObjectType.Mirror, Stored("Grid", 3, 6).ObjectType);
            Assert.Equal(ObjectType.None, Stored("Grid", 3, 4).ObjectType);
            Assert.Equal(ObjectType.None, Stored("Backpack", 0, 0).ObjectType);
            // Only the object dropped last shows its Image enabled, and the laser dropped first is
            // expected to have lost it.
            Assert.True(Get<Image>("Canvas/Grid/3/6/0").enabled);
            Assert.False(Get<Image>("Canvas/Grid/1/2/0").enabled);

            // A drop in the backpack's cell (2, 1) selects nothing on the grid.
            Run("drag Canvas/Backpack/0/2/0 Canvas/Backpack/1/2");
            Assert.False(Get<Image>("Canvas/Grid/1/2/0").enabled);
            Assert.True(Get<Image>("Canvas/Grid/3/6/0").enabled);

            // A drop from the grid into the shop is refused, because the shop takes only editor
            // spawner items. The laser stays at 1/2 with its 20-unit beam and its stored cell
            // unchanged.
            Run("drag Canvas/Grid/1/2/0 Canvas/Shop/0/0", "wait 0.1");
            Assert.Equal(0, Find("Canvas/Shop/0/0").transform.childCount);
            Assert.Equal("(-8.00, 9.00) (12.00, 9.00)", Beam("Canvas/Grid/1/2/0/System"));
            Assert.Equal(ObjectType.Laser, Stored("Grid", 1, 2).ObjectType);

            // A later move from 1/2 still succeeds, and the stored laser follows it to column 8.
            Run("drag Canvas/Grid/1/2/0 Canvas/Grid/1/8");
            Assert.Equal(0, Find("Canvas/Grid/1/2").transform.childCount);
            Assert.Equal(ObjectType.Laser, Stored("Grid", 1, 8).ObjectType);
        }

        [Fact]
        public void Each_slot_type_takes_what_its_rules_allow()
        {
            // Every value of the slot Type enum is tried as the source of a drop. Enum.GetValues
            // returns them in value order, which fixes the order of the expected strings.
            Scrpts.UI.Drag___Drop_System.Type[] types = (Scrpts.UI.Drag___Drop_System.Type[])System.Enum.GetValues(typeof(Scrpts.UI.Drag___Drop_System.Type));
            string Accepts(Scrpts.UI.Drag___Drop_System.Type slot)
            {
                // Each call makes a new panel on a fresh GameObject, so no panel's type carries
                // over to the next call.
                Scrpts.UI.Drag___Drop_System.PanelUIExtension panel = new GameObject("Slot").AddComponent<Scrpts.UI.Drag___Drop_System.PanelUIExtension>();
                Example.Scenes.Set(panel, "type", slot);
                return string.Join(",", types.Where(panel.CanDropObject));
            }
            // Grid and backpack take every source, None included. The shop takes only the editor
            // spawner, and the editor spawner takes nothing.
            Assert.Equal("None,GameGrid,Backpack,Shop,EditorSpawner", Accepts(Scrpts.UI.Drag___Drop_System.Type.GameGrid));
            Assert.Equal("None,GameGrid,Backpack,Shop,EditorSpawner", Accepts(Scrpts.UI.Drag___Drop_System.Type.Backpack));
            Assert.Equal("EditorSpawner", Accepts(Scrpts.UI.Drag___Drop_System.Type.Shop));
            Assert.Equal("", Accepts(Scrpts.UI.Drag___Drop_System.Type.EditorSpawner));
        }

        [Fact]
        public void Taking_from_the_shop_costs_ten_and_leaves_a_copy_and_a_return_refunds_it()
        {
            GameLevelData level = new GameLevelData();
            Put(level, "Grid", 10, 2, "RedLaser");
            Put(level, "Grid", 10, 6, "RedStar");
            Put(level, "Shop", 0, 0, "Mirror", editable: true);
            Put(level, "Shop", 1, 2, "Mirror", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");
            // The lit red star pays 50 before any purchase.
            Assert.Equal(50, GameLevel.GetPointsBalance(0));

            // Taking the mirror from shop slot 1/2 costs 10 and leaves a copy there. The stored
            // shop cells, 0/0 included, must still hold mirrors.
            Run("drag Canvas/Shop/1/2/0 Canvas/Backpack/1/1");
            Assert.Equal(40, GameLevel.GetPointsBalance(0));
            Assert.Equal(1, Find("Canvas/Shop/1/2").transform.childCount);
            Assert.Equal(ObjectType.Mirror, Stored("Backpack", 1, 1).ObjectType);
            Assert.Equal(ObjectType.Mirror, Stored("Shop", 0, 0).ObjectType);
            Assert.Equal(ObjectType.Mirror, Stored("Shop", 1, 2).ObjectType);

            // Returning the item to a different shop slot, 2/2, refunds the 10 and empties the
            // backpack slot, while 1/2 keeps its copy.
            Run("drag Canvas/Backpack/1/1/0 Canvas/Shop/2/2");
            Assert.Equal(50, GameLevel.GetPointsBalance(0));
            Assert.Equal(0, Find("Canvas/Backpack/1/1").transform.childCount);
            Assert.Equal(1, Find("Canvas/Shop/1/2").transform.childCount);
        }

        [Fact]
        public void Too_few_points_refuse_a_shop_item_with_a_message_and_the_shop_keeps_its_stock()
        {
            GameLevelData level = new GameLevelData();
            // With the red reward at 10, one purchase spends the whole balance.
            level.properties.starValues[StarType.Red] = 10;
            Put(level, "Grid", 10, 2, "RedLaser");
            Put(level, "Grid", 10, 6, "RedStar");
            Put(level, "Shop", 1, 2, "Mirror", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // The copy left behind by a purchase is refused in its turn.
            Run("drag Canvas/Shop/1/2/0 Canvas/Backpack/1/1", "drag Canvas/Shop/1/2/0 Canvas/Backpack/1/2");
            // The refusal shows in a spawned Message clone, not on the canvas.
            Assert.Equal("Nie Masz Wystarczająco Pieniędzy", Get<TMPro.TMP_Text>("Message(Clone)/Panel/Text").text);
            Assert.Equal(0, Find("Canvas/Backpack/1/2").transform.childCount);
            Assert.Equal(1, Find("Canvas/Shop/1/2").transform.childCount);
            // The balance stays at 0, so the refused second purchase charges nothing.
            Assert.Equal(0, GameLevel.GetPointsBalance(0));
            Assert.Equal(ObjectType.Mirror, Stored("Shop", 1, 2).ObjectType);
        }

        [Fact]
        public void The_options_rotate_by_their_steps_not_stars_delete_the_selected_object_and_leave()
        {
            GameLevelData level = new GameLevelData();
            Put(level, "Backpack", 0, 0, "Mirror", editable: true);
            Put(level, "Backpack", 0, 1, "RedStar", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // Rotate45 right and then Rotate225 left leave 22.5 degrees, so the left step takes
            // away half of the right one.
            Run("drag Canvas/Backpack/0/0/0 Canvas/Grid/3/4", "click Canvas/Options/Rotate45/Right", "click Canvas/Options/Rotate225/Left");
            Assert.Equal(22.5f, Find("Canvas/Grid/3/4/0").transform.eulerAngles.z, 2);
            string labels = "";
            // Each RotateCustom click is measured against the label read before it. The labels
            // 9.2, 9.2, 13.3 and 13.3 add up to 45, which takes the mirror from 22.5 to 67.5
            // degrees. No angle here wraps past 360, so plain differences work.
            for (int i = 0; i < 4; i++)
            {
                float before = Find("Canvas/Grid/3/4/0").transform.eulerAngles.z;
                string label = Get<TMPro.TMP_Text>("Canvas/Options/RotateCustom/Label").text;
                Run("click Canvas/Options/RotateCustom/Right");
                Assert.Equal(float.Parse(label, System.Globalization.CultureInfo.InvariantCulture), Find("Canvas/Grid/3/4/0").transform.eulerAngles.z - before, 2);
                labels += label + " ";
            }
            Assert.Equal("9.2 9.2 13.3 13.3 ", labels);
            // The rotation is also written to the stored mirror data, not only to the scene.
            Assert.Equal(67.5f, Stored("Grid", 3, 4).MirrorObject.Rotation.z, 2);

            // The star dropped last becomes the target of the options, and its angle stays 0 under
            // Rotate45.
            Run("drag Canvas/Backpack/0/1/0 Canvas/Grid/5/5", "click Canvas/Options/Rotate45/Right");
            Assert.Equal(0f, Find("Canvas/Grid/5/5/0").transform.eulerAngles.z);

            Run("click Canvas/Options/Delete", "wait 0.1");
            Assert.Equal(0, Find("Canvas/Grid/5/5").transform.childCount);
            Assert.Equal(ObjectType.None, Stored("Grid", 5, 5).ObjectType);

            // Leave is expected to load scene 0.
            Run("click Canvas/Options/Leave");
            Assert.Equal(0, Scene);
        }

        [Fact]
        public void A_fixed_object_of_a_loaded_level_stays_where_it_is_and_is_not_rotated_in_play()
        {
            GameLevelData level = new GameLevelData();
            Put(level, "Grid", 10, 5, "Mirror");
            Put(level, "Backpack", 0, 0, "Mirror", editable: true);
            Store(0, level);
            Start(1);
            Run("wait 0.2");

            // The fixed mirror refuses both the drag and the rotation, so it keeps its slot and an
            // angle of 0.
            Run("drag Canvas/Grid/10/5/0 Canvas/Grid/10/7", "click Canvas/Options/Rotate45/Right");
            Assert.Equal(1, Find("Canvas/Grid/10/5").transform.childCount);
            Assert.Equal(0f, Find("Canvas/Grid/10/5/0").transform.eulerAngles.z);

            // The free slot at 10/7 then takes the backpack mirror as its only child.
            Run("drag Canvas/Backpack/0/0/0 Canvas/Grid/10/7");
            Assert.Equal(1, Find("Canvas/Grid/10/7").transform.childCount);
        }
    }
}
