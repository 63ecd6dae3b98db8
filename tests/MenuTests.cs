/*
 * Play the start menu scene, build index 0, and check where its controls lead: continuing or
 * starting a game, panels that block scene changes, progress saved on exit, the beam and star
 * animation, skin choices and timed messages. Each test may first write player or level data to
 * storage, then starts a scene, runs clicks, key presses and waits, and asserts on the scene
 * index, the level, UI objects and saved data.
 */
using System.Linq;
using Scrpts;
using Scrpts.Game_Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : Play
    {
        [Fact]
        public void New_game_starts_at_the_first_level_and_continue_at_the_last_on_its_page()
        {
            // Saved before Start so the menu reads level 30 as unlocked and as the last level
            // played.
            PlayerHandler.SaveData(new PlayerData { UnlockedLevels = { 30 }, LastLevel = 30 });
            GameLevelData level = new GameLevelData();
            Put(level, "Grid", 4, 4, "Mirror");
            // Store writes a 31-slot array whose only filled slot is 30, holding a mirror at grid
            // row 4, column 4.
            Store(30, level);
            Start(0);

            Run("click Canvas/Continue", "wait 0.2");
            Assert.Equal(1, Scene);
            Assert.Equal(30, Level.GameLevelIndex);
            Assert.Equal(1, Find("Canvas/Grid/4/4").transform.childCount);
            Assert.True(Find("Canvas/Levels/LevelButtons/1").activeSelf);
            // Button(30) resolves to page 30 / 25 = 1, row 30 % 25 / 5 = 1 and column 30 % 5 = 0,
            // so the page checked above is the one holding level 30.
            Assert.True(Get<TMP_Text>(Button(30) + "/Title").color == Color.white);
            // The stored level kept its default requirement, which reads back as 100.
            Assert.Equal("points: 0 \n required: 100", Get<TMP_Text>("Canvas/Points").text);

            // New game goes back to level 0 and also resets the saved last level.
            Run("click Canvas/Options/Leave", "click Canvas/NewGame", "wait 0.2");
            Assert.Equal(1, Scene);
            Assert.Equal(0, Level.GameLevelIndex);
            Assert.Equal(0, Player.Instance.Data.LastLevel);
        }

        [Fact]
        public void An_open_panel_blocks_scene_loads_until_its_button_or_escape_closes_it()
        {
            Start(0);

            Run("click Canvas/OpenSkins", "click Canvas/Skins/Close");
            Assert.False(Find("Canvas/Skins").activeSelf);

            // With the skins panel open the editor click does nothing: after 0.1 s the menu is
            // still loaded and the panel still shown.
            Run("click Canvas/OpenSkins", "click Canvas/Editor", "wait 0.1");
            Assert.Equal(0, Scene);
            Assert.True(Find("Canvas/Skins").activeSelf);

            Run("key Escape");
            Assert.False(Find("Canvas/Skins").activeSelf);
            Run("click Canvas/Editor");
            Assert.Equal(2, Scene);
        }

        [Fact]
        public void Progress_is_read_at_start_and_saved_when_the_game_exits()
        {
            PlayerHandler.SaveData(new PlayerData { UnlockedLevels = { 1 }, CompletedLevels = { 0 }, LastLevel = 1 });
            Start(0);
            // Only level 1 was saved as unlocked, yet level 0 is listed too, in ascending order.
            Assert.Equal(new[] { 0, 1 }, Player.Instance.Data.UnlockedLevels);

            Player.Instance.Data.CompletedLevels.Add(1);
            // The completion added only in memory must reach storage through the exit click, which
            // also stops the engine.
            Run("click Canvas/Exit");

            Assert.False(Engine.Running);
            PlayerHandler.ReadData(null, out PlayerData saved);
            Assert.Equal(new[] { 0, 1 }, saved.CompletedLevels);
            Assert.Equal(1, saved.LastLevel);
        }

        [Fact]
        public void The_menu_beam_grows_to_each_vertex_then_the_star_spins_four_turns_and_all_restarts()
        {
            Start(0);
            LineRenderer beam = Get<LineRenderer>("MenuAnimation/Emitter");
            // A start angle off the spin's 2.5 degree steps counts its turns as well.
            Find("MenuAnimation/Star").transform.eulerAngles = new Vector3(0, 0, 31);

            // After 1.4 s the beam holds three points, its second on the first vertex.
            Run("wait 1.4");
            Assert.Equal(3, beam.positionCount);
            Assert.True(beam.GetPosition(1) == Find("MenuAnimation/Vertex0").transform.position);

            Run("wait 3");
            Assert.Equal(4, beam.positionCount);
            Assert.True(Vector3.Distance(beam.GetPosition(3), Find("MenuAnimation/Star").transform.position) < 0.15f);
            float spinning = Time.time;
            // Frames run while the beam keeps four points; the 20 s cap ends the loop if it never
            // resets, so the range check fails instead of hanging.
            while (beam.positionCount == 4 && Time.time < spinning + 20) { Engine.Frame(); }
            Assert.InRange(Time.time - spinning, 9.5f, 11.8f);
            // The star ends at 30 degrees to two decimals, not the 31 it started from.
            Assert.Equal(30f, Find("MenuAnimation/Star").transform.eulerAngles.z, 2);
        }

        [Fact]
        public void A_skin_tile_is_highlighted_and_its_sprite_followed_in_the_menu_and_in_play()
        {
            Start(0);
            Run("click Canvas/OpenSkins");
            Assert.Equal(2, Find("Canvas/Skins/MenuBackgrounds").transform.childCount);

            Run("click Canvas/Skins/MenuBackgrounds/1", "click Canvas/Skins/GameBackgrounds/1");
            Assert.False(Get<Image>("Canvas/Skins/MenuBackgrounds/0").enabled);
            Assert.True(Get<Image>("Canvas/Skins/MenuBackgrounds/1").enabled);
            Run("wait 1");
            // Tile 1 maps to the sprite whose name ends in 2.
            Assert.Equal("Menu background 2", Get<Image>("Canvas/Background").sprite.name);

            Run("key Escape", "click Canvas/NewGame", "wait 0.2");
            Assert.Equal("Game background 2", Get<Image>("Canvas/Background").sprite.name);
            Assert.Equal("Grid background 1", Get<SpriteRenderer>("GridBackground").sprite.name);
            Run("wait 1");
            Assert.Equal("Field 1", Get<Image>("Canvas/Grid/0/0").sprite.name);

            // Back in the menu the skins are listed again, the choice kept.
            Run("click Canvas/Options/Leave", "wait 0.2", "click Canvas/OpenSkins");
            Assert.Equal(2, Find("Canvas/Skins/MenuBackgrounds").transform.childCount);
            Assert.True(Get<Image>("Canvas/Skins/MenuBackgrounds/1").enabled);
            Run("click Canvas/Skins/MenuBackgrounds/0", "wait 1");
            Assert.False(Get<Image>("Canvas/Skins/MenuBackgrounds/1").enabled);
            Assert.Equal("Menu background 1", Get<Image>("Canvas/Background").sprite.name);
        }

        [Fact]
        public void A_message_shows_a_tenth_of_a_second_a_character_and_a_new_one_replaces_it()
        {
            Start(0);

            MessageHandler.ShowMessage("first message");
            MessageHandler.ShowMessage("0123456789");
            Run("wait 0.9");
            Assert.Equal("0123456789", Get<TMP_Text>("Message(Clone)/Panel/Text").text);
            // The second message replaces the first: one clone shows its text at 0.9 s, before ten
            // characters at 0.1 s each run out.
            Assert.Single(Engine.Roots, o => o.name == "Message(Clone)");

            Run("wait 0.2");
            // By 1.1 s the 1.0 s for ten characters has passed and the clone is gone.
            Assert.DoesNotContain(Engine.Roots, o => o.name == "Message(Clone)");
        }
    }
}
