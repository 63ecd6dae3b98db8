/*
 * Builds each game scene from code and registers each builder with Engine under its build index.
 * The helpers create roots that stay inactive, children placed at offsets from their parent,
 * templates outside the scene, and buttons that carry a persistent click call. Serialized fields
 * are filled through reflection, so the project's components receive the same references a scene
 * file would give them. Every root built by a scene is collected and switched on by Activate in
 * the order it was created, after all fields are set. The laser, mirror and star templates are
 * built once, cached in a static field, and shared by the play and editor scenes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HeathenEngineering.UX.Samples;
using Scrpts;
using Scrpts.Game_Level;
using Scrpts.UI;
using Scrpts.UI.Drag___Drop_System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SlotType = Scrpts.UI.Drag___Drop_System.Type;

namespace Example
{
    /// <summary>
    /// The engine's part: builds each scene by build index from the project's classes, with the
    /// fields and button calls that the scene files would hold, as the engine loads them.
    /// Screen: 1920 x 1080 pixels; the camera shows 40 pixels to a world unit.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// This is 40 pixels per world unit, and it also serves as the spacing between grid rows
        /// and between cells.
        /// </summary>
        public const float Cell = 40f;
        /// <summary>
        /// Holds the roots of the scene being built. Activate empties it, so each builder starts
        /// from an empty list.
        /// </summary>
        private static readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>
        /// Null until Prefabs first runs; after that the same templates are reused by every later
        /// scene load.
        /// </summary>
        private static Dictionary<string, GameObject> prefabs;

        /// <summary>
        /// Indices 1 and 2 share one builder, differing only in the editor flag. These are the
        /// indices the menu's buttons pass.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene(0, Menu);
            Engine.RegisterScene(1, () => Game(false));
            Engine.RegisterScene(2, () => Game(true));
            Engine.RegisterScene(3, Samples);
        }

        // ---- helpers ----

        /// <summary>
        /// Sets a field as the scene file would, public or [SerializeField].
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            // Each class up the chain is searched, because DeclaredOnly with NonPublic does not
            // reach a private field declared on a base class. The target is returned so that calls
            // can chain. A name no class declares throws MissingFieldException.
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null) { info.SetValue(target, value); return target; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// A scene root; it comes alive when the scene has been built, in the order of creation.
        /// </summary>
        private static GameObject Root(string name, float x = 0, float y = 0)
        {
            GameObject root = new GameObject(name, typeof(RectTransform));
            // The root starts inactive so none of its components wakes before its fields are set
            // and Activate runs.
            root.SetActive(false);
            root.transform.position = new Vector3(x, y, 0);
            // Creation order is activation order: in the game scene, the camera, Player and
            // MessageHandler from Common wake before GameLevel and the Canvas.
            roots.Add(root);
            return root;
        }

        private static GameObject Child(GameObject parent, string name, float dx = 0, float dy = 0)
        {
            GameObject child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform);
            // The position is set after parenting, as the parent's position plus the offset. With
            // Canvas at (0, 0), Background at (960, 540) sits at screen centre, and Levels (270,
            // 420) puts its Previous button at (190, 280).
            child.transform.position = parent.transform.position + new Vector3(dx, dy, 0);
            return child;
        }

        private static GameObject Prefab(string name) => Engine.Prefab(name, typeof(RectTransform));

        private static GameObject PrefabChild(GameObject parent, string name)
        {
            // No position is set, since a template's children are only copied later.
            GameObject child = Prefab(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        private static T Add<T>(this GameObject gameObject) where T : Component => gameObject.AddComponent<T>();

        private static TMP_Text Text(GameObject gameObject, string text)
        {
            TMP_Text label = gameObject.Add<TextMeshProUGUI>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// The button gets an Image and one persistent listener that calls the named method on the
        /// target with the argument, or with none when the argument is null.
        /// </summary>
        private static GameObject Button(GameObject parent, string name, float dx, float dy, UnityEngine.Object target, string method, object argument = null)
        {
            GameObject button = Child(parent, name, dx, dy);
            button.Add<Image>();
            button.Add<Button>().onClick.AddPersistentListener(target, method, argument);
            return button;
        }

        private static void Activate()
        {
            // The list is copied and cleared first, so the activation below walks a fixed snapshot
            // and no roots are left over for the next scene.
            List<GameObject> built = roots.ToList();
            roots.Clear();
            built.ForEach(root => root.SetActive(true));
        }

        /// <summary>
        /// Two sprites per category, named after it with " 1" and " 2".
        /// </summary>
        private static Sprite[] Sprites(string name) => new[] { new Sprite(name + " 1"), new Sprite(name + " 2") };

        private static void Follow(GameObject gameObject, ImageType type, bool spriteRenderer = false)
        {
            // The object follows the chosen skin of that category, through either an Image or a
            // SpriteRenderer.
            gameObject.Add<ImageExtension>().Set("type", type).Set("extensionType", spriteRenderer ? ImageExtension.ImageExtensionType.SpriteRenderer : ImageExtension.ImageExtensionType.Image);
        }

        private static void Common()
        {
            GameObject camera = Root("Main Camera");
            camera.tag = "MainCamera";
            // The camera sits at z = -10, behind the z = 0 plane where the scene is built.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.Add<Camera>();

            Root("Player").Add<Player>();

            // The message template is a tagged Image holding Panel, which holds an empty Text. It
            // is handed to MessageHandler, not placed in the scene.
            GameObject message = Prefab("Message");
            message.tag = "Message";
            message.Add<Image>();
            Text(PrefabChild(PrefabChild(message, "Panel"), "Text"), "");
            Root("MessageHandler").Add<MessageHandler>().Set("messagePrefab", message);
        }

        /// <summary>
        /// A GameGridControler whose container is itself or, for a renderer page, a child.
        /// </summary>
        private static GameGridControler Grid(GameObject gridObject, GameObject container, int columns, int rows, GameObject cellPrefab)
        {
            // Rows stack vertically inside the container and cells sit in a row, both spaced by
            // Cell.
            container.Add<VerticalLayoutGroup>().spacing = Cell;
            GameObject row = Prefab("Row");
            row.Add<GridRow>();
            row.Add<HorizontalLayoutGroup>().spacing = Cell;
            // GridSize takes columns first: Grid(…, 21, 21, …) makes a 21 x 21 board and (6, 4) a
            // six-wide, four-tall grid.
            return gridObject.Add<GameGridControler>()
                .Set("GridSize", new Vector2Int(columns, rows)).Set("GridContainer", container.transform)
                .Set("RowPrefab", row).Set("CellPrefab", cellPrefab);
        }

        private static GameObject SlotPrefab(SlotType type, CellType cellType)
        {
            // The template is named from the slot type, for example "BackpackCell".
            GameObject cell = Prefab(type + "Cell");
            GridCell gridCell = cell.Add<GridCell>().Set("type", cellType);
            cell.Add<PanelUIExtension>().Set("type", type);
            cell.Add<Image>();
            Follow(cell, ImageType.Fields);
            // Clicking a cell calls its GridCell.OnPointerDownHandler, so the host's "click" on a
            // cell stands in for pressing it.
            cell.Add<Button>().onClick.AddPersistentListener(gridCell, nameof(GridCell.OnPointerDownHandler));
            return cell;
        }

        // ---- prefabs: lasers, mirrors and stars, built once outside any scene ----

        private static readonly (string name, Color color)[] laserColors =
        {
            ("Red", Color.red), ("Yellow", Color.yellow), ("Blue", Color.blue), ("White", Color.white),
            ("Cyan", Color.cyan), ("Magenta", Color.magenta), ("Green", Color.green)
        };

        /// <summary>
        /// Every StarType except None, eight in all.
        /// </summary>
        private static readonly StarType[] scoringStars =
        {
            StarType.Rainbow, StarType.Red, StarType.Blue, StarType.Yellow, StarType.White, StarType.Light_green, StarType.Pink, StarType.Turqoise
        };

        /// <summary>
        /// Five points because the last repeats the first, closing the square. Half 0.3 gives a
        /// 0.6-unit side, 24 pixels.
        /// </summary>
        private static Vector2[] Box(float half) => new[] { new Vector2(-half, -half), new Vector2(half, -half), new Vector2(half, half), new Vector2(-half, half), new Vector2(-half, -half) };

        private static GameObject ObjectRoot(string name)
        {
            GameObject root = Prefab(name);
            root.Add<Image>().sprite = new Sprite(name);
            // Every spawned object template is marked editable and carries a sprite named like the
            // template.
            root.Add<ObjectUIExtension>().EditableObject = true;
            return root;
        }

        private static Dictionary<string, GameObject> Prefabs()
        {
            // The cache means a second game scene load reuses the first load's templates instead
            // of building new ones.
            if (prefabs != null) { return prefabs; }
            prefabs = new Dictionary<string, GameObject>();
            foreach ((string name, Color color) in laserColors)
            {
                GameObject root = ObjectRoot(name + "Laser");
                GameObject system = PrefabChild(root, "System");
                // A range of 20 units is 800 pixels, more than a 21-cell row at 40 pixels a cell.
                LaserSystem laser = system.Add<LaserSystem>().Set("laserDistance", 20f);
                // Each colour gets its own material named "<colour> beam", whose colour Show
                // prints after the beam points.
                system.Add<LineRenderer>().material = new Material(name + " beam") { color = color };
                GameObject body = PrefabChild(system, "Body");
                body.Add<NonReflectiveObject>();
                // The Body child is a NonReflectiveObject with a square collider under System,
                // beside the laser.
                body.Add<EdgeCollider2D>().points = Box(0.3f);
                root.Add<LaserRenderer>().Set("system", laser);
                prefabs[name + "Laser"] = root;
            }
            foreach (MirrorType type in Enum.GetValues<MirrorType>())
            {
                GameObject root = ObjectRoot(type + "Mirror");
                GameObject system = PrefabChild(root, "System");
                MirrorSystem mirror = system.Add<MirrorSystem>();
                mirror.MirrorType = type;
                // A mirror is one vertical 1-unit segment, 40 pixels long.
                system.Add<EdgeCollider2D>().points = new[] { new Vector2(0, -0.5f), new Vector2(0, 0.5f) };
                root.Add<MirrorRenderer>().Set("system", mirror);
                prefabs[type + "Mirror"] = root;
            }
            foreach (StarType type in scoringStars)
            {
                GameObject root = ObjectRoot(type + "Star");
                GameObject system = PrefabChild(root, "System");
                StarSystem star = system.Add<StarSystem>();
                star.Type = type;
                system.Add<EdgeCollider2D>().points = Box(0.3f);
                StarRenderer renderer = root.Add<StarRenderer>();
                renderer.system = star;
                // The star system and its renderer reference each other, so each template is
                // linked in both directions.
                star.StarRenderer = renderer;
                prefabs[type + "Star"] = root;
            }
            // Seven lasers, one mirror for the single MirrorType, and eight stars make 16
            // templates, which fill the editor's 4 x 4 palette.
            return prefabs;
        }

        private static ObjectsPrefabs LevelPrefabs()
        {
            // The keys are rebuilt with the same name patterns as Prefabs, so renaming one side
            // makes the lookup throw KeyNotFoundException.
            Dictionary<string, GameObject> all = Prefabs();
            return new ObjectsPrefabs
            {
                LaserPrefabs = laserColors.Select(l => new LaserPrefab { Prefab = all[l.name + "Laser"], LaserColor = l.color }).ToArray(),
                MirrorPrefabs = Enum.GetValues<MirrorType>().Select(m => new MirrorPrefab { Prefab = all[m + "Mirror"], MirrorType = m }).ToArray(),
                StarPrefab = scoringStars.Select(s => new StarPrefab { Prefab = all[s + "Star"], Type = s }).ToArray()
            };
        }

        // ---- scene 0: the menu ----

        private static void Menu()
        {
            Common();

            // A sprite choice tile: a clickable Image holding Frame and Preview images, which
            // SpriteSettings copies for each choice.
            GameObject tile = Prefab("Tile");
            tile.Add<Image>();
            tile.Add<Button>();
            PrefabChild(tile, "Frame").Add<Image>();
            PrefabChild(tile, "Preview").Add<Image>();

            // SpriteSettings is created before the Canvas, so it is activated first.
            GameObject settings = Root("SpriteSettings");
            GameObject canvas = Root("Canvas");
            canvas.tag = "Canvas";
            MenuUIController menu = canvas.Add<MenuUIController>();
            Follow(Child(canvas, "Background", 960, 540).Add<Image>().gameObject, ImageType.MenuBackground);
            // The arguments are build indices from Register: 1 plays and 2 opens the level editor.
            Button(canvas, "NewGame", 960, 700, menu, nameof(MenuUIController.SartGame), 1);
            Button(canvas, "Continue", 960, 620, menu, nameof(MenuUIController.ContinueLastGame), 1);
            Button(canvas, "Editor", 960, 540, menu, nameof(MenuUIController.OpenScene), 2);
            GameObject skins = Child(canvas, "Skins", 960, 540);
            skins.Add<Image>();
            // The panel object itself is passed as the argument of OpenPanel.
            Button(canvas, "OpenSkins", 960, 460, menu, nameof(MenuUIController.OpenPanel), skins);
            Button(canvas, "Exit", 960, 380, menu, nameof(MenuUIController.ExitGame));
            Button(skins, "Close", 400, 400, menu, nameof(MenuUIController.ClosePanel));
            RectTransform[] containers = new[] { "Fields", "GameBackgrounds", "MenuBackgrounds", "GridBackgrounds" }
                .Select((name, i) => (RectTransform)Child(skins, name, 0, 120 - i * 80).transform).ToArray();
            foreach (RectTransform container in containers) { container.gameObject.Add<HorizontalLayoutGroup>().spacing = 80; }
            // Skins is switched off while its root is still inactive, so its components wake only
            // when the panel is opened.
            skins.SetActive(false);

            settings.Add<SpriteSettings>().Set("buttonTilePrefab", tile)
                .Set("gameFieldsTileContainer", containers[0]).Set("gameBackgroundTileContainer", containers[1])
                .Set("menuBackgroundTileContainer", containers[2]).Set("gameGridBackgroundTileContainer", containers[3])
                .Set("baseImagesData", new AllImagesData
                {
                    GameFieldSprites = Sprites("Field"),
                    GameBackgroundSprites = Sprites("Game background"),
                    MenuBackgroundSprites = Sprites("Menu background"),
                    GameGridBackgroundSprites = Sprites("Grid background")
                })
                .Set("actualImagesData", new ImagesData());

            GameObject animation = Root("MenuAnimation");
            // World units, not pixels: the emitter at (-6, -3) and vertices at (-6, 3), (0, 5) and
            // (6, 3). The star sits on the last vertex, turned 30 degrees.
            GameObject emitter = Child(animation, "Emitter", -6, -3);
            emitter.Add<LineRenderer>().material = new Material("Menu beam") { color = Color.red };
            Transform[] vertices = new[] { new Vector2(-6, 3), new Vector2(0, 5), new Vector2(6, 3) }
                .Select((v, i) => Child(animation, "Vertex" + i, v.x, v.y).transform).ToArray();
            GameObject star = Child(animation, "Star", 6, 3);
            star.transform.eulerAngles = new Vector3(0, 0, 30);
            animation.Add<MenuAnimation>().Set("star", star.transform).Set("vertices", vertices).Set("laserTransform", emitter.transform);

            Activate();
        }

        // ---- scenes 1 and 2: play and the level editor ----

        private static void Game(bool editor)
        {
            Common();

            GameObject gameLevelObject = Root("GameLevel");
            GameObject canvas = Root("Canvas");
            canvas.tag = "Canvas";
            Follow(Child(canvas, "Background", 960, 540).Add<Image>().gameObject, ImageType.GameBackground);

            GameObject gridObject = Child(canvas, "Grid", 960, 540);
            // Board cells use CellType.GridCell, so they show the selection highlight; backpack
            // and shop cells are Free and show none.
            GameGridControler grid = Grid(gridObject, gridObject, 21, 21, SlotPrefab(SlotType.GameGrid, CellType.GridCell));
            GameObject backpackObject = Child(canvas, "Backpack", 270, 860);
            GameGridControler backpack = Grid(backpackObject, backpackObject, 6, 4, SlotPrefab(SlotType.Backpack, CellType.Free));
            GameObject shopObject = Child(canvas, "Shop", 1650, 860);
            GameGridControler shop = Grid(shopObject, shopObject, 6, 4, SlotPrefab(SlotType.Shop, CellType.Free));

            // Level pages: 40 of 5 x 5 buttons; a renderer page holds its container, a system page
            // is its own.
            GameObject levels = Child(canvas, "Levels", 270, 420);
            // Renderer pages and system pages are built side by side, and each pair shares the
            // page number as its name. 40 pages of 5 x 5 give 1000 level slots.
            GameObject rendererRoot = Child(levels, "LevelButtons");
            GameObject systemRoot = Child(levels, "LevelSystems");
            GameObject rendererCell = Prefab("LevelButton");
            rendererCell.Add<GridCell>().Set("type", CellType.Free);
            LevelButtonRenderer levelRenderer = rendererCell.Add<LevelButtonRenderer>();
            levelRenderer.Set("buttonLevelTitleText", Text(PrefabChild(rendererCell, "Title"), ""));
            // Clicking a level button calls ShowIndex on its own renderer.
            rendererCell.Add<Button>().onClick.AddPersistentListener(levelRenderer, nameof(LevelButtonRenderer.ShowIndex));
            GameObject systemCell = Prefab("LevelSystem");
            systemCell.Add<GridCell>().Set("type", CellType.Free);
            systemCell.Add<LevelButtonSystem>();
            for (int page = 0; page < 40; page++)
            {
                GameObject rendererPage = Child(rendererRoot, page.ToString());
                // A renderer page holds the controller while its rows go into a "Container" child;
                // a system page holds both itself.
                Grid(rendererPage, Child(rendererPage, "Container"), 5, 5, rendererCell);
                GameObject systemPage = Child(systemRoot, page.ToString());
                Grid(systemPage, systemPage, 5, 5, systemCell);
            }
            GamePanels panels = levels.Add<GamePanels>().Set("SystemPanelRoot", systemRoot).Set("RendererPanelRoot", rendererRoot);
            // Previous passes -1 and Next passes +1 to ChangePanel.
            Button(levels, "Previous", -80, -140, panels, nameof(GamePanels.ChangePanel), -1);
            Button(levels, "Next", 80, -140, panels, nameof(GamePanels.ChangePanel), 1);

            GameObject optionsObject = Child(canvas, "Options", 1650, 520);
            GameOptions options = optionsObject.Add<GameOptions>();
            string[] kinds = { "Rotate45", "Rotate225", "RotateCustom" };
            string[] methods = { nameof(GameOptions.RotateObject_45), nameof(GameOptions.RotateObject_225), nameof(GameOptions.RotateObject_Custom) };
            string[] labels = { "45", "22.5", "9.2" };
            GameObject[] rotationButtons = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The three arrays are read by the same index: row 0 is Rotate45 with methods
                // RotateObject_45 and label "45". Rows sit 120, 60 and 0 above Options.
                rotationButtons[i] = Child(optionsObject, kinds[i], 0, 120 - i * 60);
                Text(Child(rotationButtons[i], "Label"), labels[i]);
                // Left passes -1 and Right +1 to the same rotation method.
                Button(rotationButtons[i], "Left", -60, 0, options, methods[i], -1);
                Button(rotationButtons[i], "Right", 60, 0, options, methods[i], 1);
            }
            // RotationButtons receives the three row objects, not their Button components.
            options.Set("RotationButtons", rotationButtons);
            Button(optionsObject, "Delete", 0, -60, options, nameof(GameOptions.DeleteObject));
            options.Set("LeaveButton", Button(optionsObject, "Leave", 0, -120, options, nameof(GameOptions.Leave)).GetComponent<Button>());

            GameLevel gameLevel = gameLevelObject.Add<GameLevel>();
            GameObject points = Child(canvas, "Points", 1650, 1000);
            // The points display is linked to GameLevel and writes into a text on its own object.
            points.Add<GamePointsUI>().Set("pointsText", Text(points, "")).Set("gameLevel", gameLevel);

            if (editor)
            {
                GameObject paletteObject = Child(canvas, "Palette", 1650, 200);
                // Palette cells are EditorSpawner slots, and EditorObjects gets one SpawnObject
                // per cached template.
                Grid(paletteObject, paletteObject, 4, 4, SlotPrefab(SlotType.EditorSpawner, CellType.Free));
                paletteObject.Add<EditorObjects>().Set("ObjectsToSpawn", Prefabs().Values.Select(p => new SpawnObject { Prefab = p }).ToArray());

                // Required points change in steps of 10, on a row below Delete (-60) and Leave
                // (-120).
                Button(optionsObject, "RequiredUp", -60, -180, options, nameof(GameOptions.ChangeRequiredPointsValue), 10);
                Button(optionsObject, "RequiredDown", 60, -180, options, nameof(GameOptions.ChangeRequiredPointsValue), -10);
                GameObject starValues = Child(canvas, "StarValues", 270, 120);
                for (int i = 0; i < scoringStars.Length; i++)
                {
                    // Four columns: i % 4 gives x offsets -180, -60, 60 and 180, and i / 4 is
                    // integer division, so rows sit at 0 and -60. For i = 5 (Light_green), x = -60
                    // and y = -60.
                    GameObject value = Child(starValues, scoringStars[i].ToString(), (i % 4 - 1.5f) * 120, i / 4 * -60);
                    StarValueButtonExtension extension = value.Add<StarValueButtonExtension>();
                    extension.Set("options", options).Set("starType", scoringStars[i]).Set("pointsText", Text(Child(value, "Text"), ""));
                    // Up, to the right, passes +1 and Down, to the left, passes -1.
                    Button(value, "Up", 40, 0, extension, nameof(StarValueButtonExtension.ChangeStarValue), 1);
                    Button(value, "Down", -40, 0, extension, nameof(StarValueButtonExtension.ChangeStarValue), -1);
                }
            }

            // These GameLevel fields are set last, once all three grids exist.
            gameLevel.Set("GridContainer", grid).Set("InventoryContainer", backpack).Set("ShopContainer", shop).Set("Prefabs", LevelPrefabs());

            GameObject gridBackground = Root("GridBackground");
            // This is a world-space root outside the canvas that shows the grid background skin
            // through a SpriteRenderer.
            gridBackground.Add<SpriteRenderer>();
            Follow(gridBackground, ImageType.GameGridBackground, true);

            Activate();
        }

        // ---- scene 3: the sample scripts ----

        private static void Samples()
        {
            GameObject canvas = Root("Canvas");
            canvas.tag = "Canvas";

            GameObject dropdown = Child(canvas, "DropdownSample", 960, 800);
            TMP_Dropdown without = Child(dropdown, "Dropdown").Add<TMP_Dropdown>();
            TMP_Dropdown with = Child(dropdown, "DropdownWithPlaceholder", 0, -60).Add<TMP_Dropdown>();
            with.placeholder = Text(Child(with.gameObject, "Placeholder"), "Select an option");
            // The placeholder is assigned first because the dropdown accepts -1, meaning no
            // selection, only when it has a placeholder; otherwise the value is raised to 0.
            with.value = -1;
            DropdownSample sample = dropdown.Add<DropdownSample>().Set("text", (TextMeshProUGUI)Text(Child(dropdown, "Text", 0, 60), ""))
                .Set("dropdownWithoutPlaceholder", without).Set("dropdownWithPlaceholder", with);
            Button(dropdown, "Button", 0, -120, sample, nameof(DropdownSample.OnButtonClick));

            GameObject toggle = Child(canvas, "Toggle", 960, 500);
            ToggleSetAnimatorBoolean setter = toggle.Add<ToggleSetAnimatorBoolean>();
            // The animator sits on the toggle's own object. On passes true and Off false for the
            // "IsOn" parameter, which Show prints.
            setter.animator = toggle.Add<Animator>();
            setter.booleanName = "IsOn";
            Button(toggle, "On", -60, 0, setter, nameof(ToggleSetAnimatorBoolean.SetBoolean), true);
            Button(toggle, "Off", 60, 0, setter, nameof(ToggleSetAnimatorBoolean.SetBoolean), false);

            // A digit-only field and a phone number field, each with its own validator.
            InputField(canvas, "DigitInput", 300, new TMP_DigitValidator());
            InputField(canvas, "PhoneInput", 200, new TMP_PhoneNumberValidator());

            Activate();
        }

        private static void InputField(GameObject canvas, string name, float y, TMP_InputValidator validator)
        {
            GameObject field = Child(canvas, name, 960, y);
            TMP_InputField input = field.Add<TMP_InputField>();
            input.inputValidator = validator;
            // The text component is required, because every typed character copies the field's
            // text into it.
            input.textComponent = Text(Child(field, "Text"), "");
        }
    }
}
