/*
 * Holds each game level's saved layout and score settings, and drives the level scene from them.
 * GameLevelData groups the stored grid, backpack and shop rows with GameLevelProperties. GameLevel
 * keeps an array of these, one slot per level index, filled on demand from GameLevelHandler. Other
 * code reaches the active instance only through the static delegates and actions, which Awake
 * subscribes and OnDestroy removes. Switching levels saves the previous slot, loads the new one
 * and rebuilds the three containers from it. The object systems then report moves and removals
 * back, so the stored cells follow the scene, and star hits add points and may unlock the next
 * level.
 */
using Newtonsoft.Json;
using Scrpts.UI;
using System.Linq;
using UnityEngine;
using System;
using Scrpts.UI.Drag___Drop_System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Scrpts.Game_Level
{
    /// <summary>
    /// Per-level score settings: the points earned so far, the points a level asks for before it
    /// counts as reached, and how many points each star type gives. A fresh instance starts at 0
    /// earned, 100 required and 50 per star type.
    /// </summary>
    [Serializable]
    public class GameLevelProperties
    {
        public int pointsBalance;
        public int pointsRequiredToUnlock;
        /// <summary>
        /// Reward per star type. GameLevel adds a missing key with 50 on first read or change, so a
        /// StarType value absent from saved data still gets a reward.
        /// </summary>
        public Dictionary<StarType, int> starValues;

        public GameLevelProperties() 
        {
            this.pointsBalance = 0;
            this.pointsRequiredToUnlock = 100;
            this.starValues = new Dictionary<StarType, int>();
            this.InitBaseStarValues();
        }
        
        /// <summary>
        /// Seeds one entry per listed type. Dictionary.Add throws on a duplicate key, so this must
        /// run only once, on a fresh dictionary, as the constructor does.
        /// </summary>
        private void InitBaseStarValues() 
        {
            this.starValues.Add(StarType.Rainbow, 50);
            this.starValues.Add(StarType.Red, 50);
            this.starValues.Add(StarType.Blue, 50);
            this.starValues.Add(StarType.Yellow, 50);
            this.starValues.Add(StarType.White, 50);
            this.starValues.Add(StarType.Light_green, 50);
            this.starValues.Add(StarType.Pink, 50);
            this.starValues.Add(StarType.Turqoise, 50);
        }
    }

    /// <summary>
    /// Everything stored for one level: the three object layouts and its score properties. The
    /// constructor makes every part non-null, so a new level starts empty but usable.
    /// </summary>
    [Serializable]
    public class GameLevelData 
    {
        public GameGridData gridData;
        public GameInventoryData inventoryData;
        public GameShopData shopData;
        public GameLevelProperties properties;

        public GameLevelData() 
        {
            this.gridData = new GameGridData();
            this.inventoryData = new GameInventoryData();
            this.shopData = new GameShopData();
            this.properties = new GameLevelProperties();
        }
    }

    /// <summary>
    /// Scene component that owns the level data cache and rebuilds the UI grids for the selected
    /// level. Its work is driven by the static delegates below rather than by direct references.
    /// </summary>
    public class GameLevel : MonoBehaviour
    {
        /// <summary>
        /// Raised with a level index to switch levels; handled by OnUpdateIndex.
        /// </summary>
        public static Action<int> UpdateLevel;
        /// <summary>
        /// Raised with a star's reward points when a star is hit; handled by OnHitStarHandler.
        /// </summary>
        public static Action<int> OnHitStar;

        /// <summary>
        /// indexOffset selects a level relative to the current one: 0 for the current level, 1 for
        /// the next.
        /// </summary>
        public delegate int GetPointsBalanecDelegate(int indexOffset = 0);
        public delegate void ChangePointsBalanceDelegate(int value, int indexOffset = 0);
        public delegate int GetPointsRequiredToUnlockDelegate(int indexOffset = 0);
        public delegate void ChangePointsRequiredToUnlockDelegate(int value, int indexOffset = 0);
        public delegate int GetStarPointsRewardDelegate(StarType type);
        public delegate void ChangeStarPointsRewardDelegate(StarType type, int value);

        /// <summary>
        /// These static fields are null until an instance's Awake subscribes, so calling one before
        /// that, or after the last instance is destroyed, throws. With several instances alive,
        /// every handler runs and a getter returns the value from the last one subscribed.
        /// </summary>
        public static GetPointsBalanecDelegate GetPointsBalance;
        public static ChangePointsBalanceDelegate ChangePointsBalance;
        public static GetPointsRequiredToUnlockDelegate GetPointsRequiredToUnlock;
        public static ChangePointsRequiredToUnlockDelegate ChangePointsRequiredToUnlock;
        public static GetStarPointsRewardDelegate GetStarPointsReward;
        public static ChangeStarPointsRewardDelegate ChangeStarPointsReward;

        /// <summary>
        /// Each container's GridContainer holds rows, and each row holds cells; UpdateGrid places
        /// objects using Position.y as the row and Position.x as the cell.
        /// </summary>
        [Header("UI Properties"), SerializeField]
        private GameGridControler GridContainer;
        [SerializeField]
        private GameGridControler InventoryContainer;
        [SerializeField]
        private GameGridControler ShopContainer;

        [Header("Properties")]
        public int GameLevelIndex;

        /// <summary>
        /// Lookup tables from colour or type to prefab. The first entry of each list is the
        /// fallback when nothing matches, so a list cannot be empty if a stored object has no
        /// match.
        /// </summary>
        [Header("Prefabs To Load"), SerializeField]
        private ObjectsPrefabs Prefabs;

        [Header("Debug (Readonly)")]
        public GameLevelData[] GameLevelDatas;

        private void Awake()
        {
            // Stays -1 until a level is chosen, so the first OnUpdateIndex skips saving.
            this.GameLevelIndex = -1;
            // Fixed size: valid level indexes are 0 to 999, and the unlock code treats the last
            // slot as the final level.
            this.GameLevelDatas = new GameLevelData[1000];
            // Preloads the last played level so it is in memory before any level is selected.
            this.GameLevelDatas[Player.Instance.Data.LastLevel] = GameLevelHandler.ReadData(Player.Instance.Data.LastLevel);

            // Subscriptions added here with += are removed in OnDestroy with -=. The two lists
            // must stay in step, or a destroyed instance would keep receiving calls.
            UpdateLevel += OnUpdateIndex;

            OnHitStar += OnHitStarHandler;
            GetPointsBalance += OnGetPointsBalance;
            ChangePointsBalance += OnChangePointsBalance;
            GetPointsRequiredToUnlock += OnGetPointsRequiredToUnlock;
            ChangePointsRequiredToUnlock += OnChangePointsRequiredToUnlock;
            ChangeStarPointsReward += OnChangeStarPointsReward;
            GetStarPointsReward += OnGetStarPointsReward;

            StarSystem.SaveData += UpdateStarData;
            LaserSystem.SaveData += UpdateLaserData;
            MirrorSystem.SaveData += UpdateMirrorData;

            StarSystem.RemoveData += ClearAt;
            MirrorSystem.RemoveData += ClearAt;
            LaserSystem.RemoveData += ClearAt;
        }

        private void OnDestroy()
        {
            // Writes the current slot before unsubscribing, so edits made since the last switch
            // are kept when the scene unloads.
            GameLevelHandler.SaveData(this.GameLevelDatas, this.GameLevelIndex);

            StarSystem.RemoveData -= ClearAt;
            MirrorSystem.RemoveData -= ClearAt;
            LaserSystem.RemoveData -= ClearAt;

            StarSystem.SaveData -= UpdateStarData;
            LaserSystem.SaveData -= UpdateLaserData;
            MirrorSystem.SaveData -= UpdateMirrorData;

            GetStarPointsReward -= OnGetStarPointsReward;
            ChangeStarPointsReward -= OnChangeStarPointsReward;
            ChangePointsRequiredToUnlock -= OnChangePointsRequiredToUnlock;
            GetPointsRequiredToUnlock -= OnGetPointsRequiredToUnlock;
            ChangePointsBalance -= OnChangePointsBalance;
            GetPointsBalance -= OnGetPointsBalance;
            OnHitStar -= OnHitStarHandler;

            UpdateLevel -= OnUpdateIndex;
        }

        IEnumerator Start()
        {
            // Two end-of-frame waits delay selecting the last played level's button until the
            // second frame has finished.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            LevelButtonRenderer.SelectButton.Invoke(Player.Instance.Data.LastLevel);
        }

        /// <summary>
        /// Switches the active level. It saves the outgoing slot, replaces the incoming slot with
        /// what GameLevelHandler.ReadData returns, and rebuilds grid, backpack and shop from it.
        /// </summary>
        private void OnUpdateIndex(int index)
        {
            Debug.Log("OnUpdateIndex");
            if (this.GameLevelIndex >= 0)
            {
                GameLevelHandler.SaveData(this.GameLevelDatas, this.GameLevelIndex);
            }
            this.GameLevelIndex = index;
            this.GameLevelDatas[this.GameLevelIndex] = GameLevelHandler.ReadData(this.GameLevelIndex);

            // Only in the scene at build index 1 does selecting a level change the player's last
            // played level.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                Player.Instance.Data.LastLevel = this.GameLevelIndex;
            }

            // Each container is emptied before it is refilled. Unity's Destroy takes effect at the
            // end of the frame, so old and new objects coexist briefly.
            ClearGrid(GridContainer);
            UpdateGrid(GridContainer, ObjectRootType.Grid);

            ClearGrid(InventoryContainer);
            UpdateGrid(InventoryContainer, ObjectRootType.Inventory);

            ClearGrid(ShopContainer);
            UpdateGrid(ShopContainer, ObjectRootType.Shop);

            // Any exception from the star value UI is swallowed so the level switch still
            // completes.
            try
            {
                StarValueButtonExtension.UpdateUI();
            }
            catch { }
        }

        /// <summary>
        /// Deletes every object held in any cell and leaves rows and cells in place. Because
        /// Destroy is deferred, childCount does not drop during the loop, so counting up by index
        /// reaches every child.
        /// </summary>
        private void ClearGrid(GameGridControler root)
        {
            for (int idx_row = 0; idx_row < root.GridContainer.childCount; idx_row++)
            {
                Transform row = root.GridContainer.GetChild(idx_row);
                for (int idx_cell = 0; idx_cell < row.childCount; idx_cell++)
                {
                    Transform cell = row.GetChild(idx_cell);
                    for (int idx_cell_object = 0; idx_cell_object < cell.childCount; idx_cell_object++)
                    {
                        Destroy(cell.GetChild(idx_cell_object).gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Instantiates the stored objects of one container for the current level. rootType picks
        /// both which stored rows to read and which drag-and-drop type the new objects get; an
        /// unlisted type leaves rows null and nothing is built.
        /// </summary>
        private void UpdateGrid(GameGridControler gridControler, ObjectRootType rootType)
        {
            GameLevelData levelData = this.GameLevelDatas[this.GameLevelIndex];

            GameInventoryData inventoryData = levelData.inventoryData;
            GameGridData gridData = levelData.gridData;
            GameShopData shopData = levelData.shopData;

            RowData[] rows = null;
            Scrpts.UI.Drag___Drop_System.Type type = Scrpts.UI.Drag___Drop_System.Type.None;
            
            if (rootType == ObjectRootType.Grid)
            {
                rows = gridData.Rows;
                type = Scrpts.UI.Drag___Drop_System.Type.GameGrid;
            }
            else if (rootType == ObjectRootType.Inventory)
            {
                rows = inventoryData.Rows;
                type = Scrpts.UI.Drag___Drop_System.Type.Backpack;
            }
            else if (rootType == ObjectRootType.Shop) 
            {
                rows = shopData.Rows;
                type = Scrpts.UI.Drag___Drop_System.Type.Shop;
            }

            if (rows == null || rows.Length == 0) { return; }
            for (int idx_row = 0; idx_row < rows.Length; idx_row++)
            {
                RowData row = rows[idx_row];
                for (int idx_cell = 0; idx_cell < row.Cells.Length; idx_cell++)
                {
                    CellData cell = row.Cells[idx_cell];
                    // Empty cells are skipped; each object type looks up its prefab by colour or
                    // type.
                    if (cell.ObjectType == ObjectType.None) { continue; }
                    switch (cell.ObjectType)
                    {
                        case ObjectType.Laser:
                            LaserData current_laser = cell.LaserObject;
                            // An unmatched colour falls back to the first laser prefab rather than
                            // skipping the object.
                            LaserPrefab prefab_laser = Prefabs.LaserPrefabs.FirstOrDefault((laser) => laser.LaserColor == current_laser.LaserColor);
                            if (prefab_laser == null) { prefab_laser = Prefabs.LaserPrefabs[0]; }
                            // The parent is the scene cell at row Position.y, column Position.x;
                            // for example, Position (2,0) goes in the third cell of the first row.
                            // The stored world position and Euler rotation are applied as given.
                            ObjectUIExtension instanceBuilt_laser = Instantiate(prefab_laser.Prefab, current_laser.WorldPosition, Quaternion.Euler(current_laser.Rotation), gridControler.GridContainer.GetChild(current_laser.Position.y).GetChild(current_laser.Position.x)).GetComponent<ObjectUIExtension>();
                            // Setup runs as a coroutine so it can wait frames after instantiation.
                            StartCoroutine(InitGridProperties(instanceBuilt_laser, cell.Editable, type));
                            break;

                        case ObjectType.Mirror:
                            MirrorData current_mirror = cell.MirrorObject;
                            MirrorPrefab prefab_mirror = Prefabs.MirrorPrefabs.FirstOrDefault((mirror) => mirror.MirrorType == current_mirror.MirrorType);
                            if (prefab_mirror == null) { prefab_mirror = Prefabs.MirrorPrefabs[0]; }
                            ObjectUIExtension instanceBuilt_mirror = Instantiate(prefab_mirror.Prefab, current_mirror.WorldPosition, Quaternion.Euler(current_mirror.Rotation), gridControler.GridContainer.GetChild(current_mirror.Position.y).GetChild(current_mirror.Position.x)).GetComponent<ObjectUIExtension>();
                            StartCoroutine(InitGridProperties(instanceBuilt_mirror, cell.Editable, type));
                            break;

                        case ObjectType.Star:
                            StarData current_star = cell.StarObject;
                            StarPrefab prefab_star = Prefabs.StarPrefab.FirstOrDefault((star) => star.Type == current_star.Type);
                            if (prefab_star == null) { prefab_star = Prefabs.StarPrefab[0]; }
                            ObjectUIExtension instanceBuilt_star = Instantiate(prefab_star.Prefab, current_star.WorldPosition, Quaternion.Euler(current_star.Rotation), gridControler.GridContainer.GetChild(current_star.Position.y).GetChild(current_star.Position.x)).GetComponent<ObjectUIExtension>();
                            StartCoroutine(InitGridProperties(instanceBuilt_star, cell.Editable, type));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Brings a freshly built object into the same state as one the player placed. A pointer
        /// down, drag and up with null event data replays a drop. The stored editable flag is
        /// applied a frame later. A frame after that, non-shop objects run their renderer's
        /// OnDropDown, while shop items only record Shop as their row type.
        /// </summary>
        private IEnumerator InitGridProperties(ObjectUIExtension objectUIExtension, bool editableObject, Scrpts.UI.Drag___Drop_System.Type type) 
        {
            objectUIExtension.type = type;
            // Waits until the end of the frame before replaying input on the new object.
            yield return new WaitForEndOfFrame();
            objectUIExtension.OnPointerDown(null);
            objectUIExtension.OnDrag(null);
            objectUIExtension.OnPointerUp(null);
            yield return new WaitForEndOfFrame();
            // Takes the stored Editable flag, so fixed objects stay fixed.
            objectUIExtension.EditableObject = editableObject;
            yield return new WaitForEndOfFrame();
            if (type == Scrpts.UI.Drag___Drop_System.Type.Shop)
            {
                objectUIExtension.ActuallyRowType = Scrpts.UI.Drag___Drop_System.Type.Shop;
                yield break;
            }
            // Each renderer present is triggered; the checks are independent, so an object
            // carrying several runs them all.
            if (objectUIExtension.TryGetComponent(out LaserRenderer laserRenderer))
            {
                laserRenderer.OnDropDown();
            }
            if (objectUIExtension.TryGetComponent(out MirrorRenderer mirrorRenderer))
            {
                mirrorRenderer.OnDropDown();
            }
            if (objectUIExtension.TryGetComponent(out StarRenderer starRenderer))
            {
                starRenderer.OnDropDown();
            }
        }

        /// <summary>
        /// Returns the current level's reward for a star type, loading the slot if it is empty. A
        /// type missing from the stored table is added with 50 and kept in memory.
        /// </summary>
        private int OnGetStarPointsReward(StarType type)
        {
            if (DataIsNull(this.GameLevelDatas[this.GameLevelIndex])) 
            {
                this.GameLevelDatas[this.GameLevelIndex] = GameLevelHandler.ReadData(this.GameLevelIndex);
            }
            GameLevelProperties levelProperties = this.GameLevelDatas[this.GameLevelIndex].properties;
            if (!levelProperties.starValues.Keys.Contains(type)) { levelProperties.starValues.Add(type, 50); }
            // properties is a class, so this reassignment stores the same object that was just
            // changed.
            this.GameLevelDatas[this.GameLevelIndex].properties = levelProperties;
            return levelProperties.starValues[type];
        }

        /// <summary>
        /// Adds value to a star type's reward only if the result stays above zero: from 50, a
        /// change of -49 gives 1 and is kept, while -50 would give 0 and is ignored. Nothing is
        /// written to storage here; the change is saved with the slot on the next switch or on
        /// destroy.
        /// </summary>
        private void OnChangeStarPointsReward(StarType type, int value) 
        {
            if (DataIsNull(this.GameLevelDatas[this.GameLevelIndex])) 
            {
                this.GameLevelDatas[this.GameLevelIndex] = GameLevelHandler.ReadData(this.GameLevelIndex);
            }
            GameLevelProperties levelProperties = this.GameLevelDatas[this.GameLevelIndex].properties;
            if (!levelProperties.starValues.Keys.Contains(type)) { levelProperties.starValues.Add(type, 50); }
            if (levelProperties.starValues[type] + value <= 0) { return; }
            levelProperties.starValues[type] += value;
            this.GameLevelDatas[this.GameLevelIndex].properties = levelProperties;
        }

        /// <summary>
        /// Reads the points balance of the level at the current index plus indexOffset, loading
        /// that slot if needed.
        /// </summary>
        private int OnGetPointsBalance(int indexOffset = 0) 
        {
            int indexLevel = this.GameLevelIndex + indexOffset;
            if (DataIsNull(this.GameLevelDatas[indexLevel])) 
            {
                this.GameLevelDatas[indexLevel] = GameLevelHandler.ReadData(indexLevel);
            }
            
            return this.GameLevelDatas[indexLevel].properties.pointsBalance;
        }

        /// <summary>
        /// Adds value, which may be negative, to a level's balance and writes that level to storage
        /// at once.
        /// </summary>
        private void OnChangePointsBalance(int value, int indexOffset = 0) 
        {
            int indexLevel = this.GameLevelIndex + indexOffset;
            if (DataIsNull(this.GameLevelDatas[indexLevel]))
            {
                this.GameLevelDatas[indexLevel] = GameLevelHandler.ReadData(indexLevel);
            }
            GameLevelProperties levelProperties = this.GameLevelDatas[indexLevel].properties;
            levelProperties.pointsBalance += value;
            this.GameLevelDatas[indexLevel].properties = levelProperties;
            GameLevelHandler.SaveData(this.GameLevelDatas, indexLevel);
        }

        private int OnGetPointsRequiredToUnlock(int indexOffset = 0) 
        {
            // The last level has no next one, so it answers with its own requirement.
            int indexLevel = Math.Min(this.GameLevelIndex + indexOffset, this.GameLevelDatas.Length - 1);
            if (DataIsNull(this.GameLevelDatas[indexLevel])) 
            {
                this.GameLevelDatas[indexLevel] = GameLevelHandler.ReadData(indexLevel);
            }
            return this.GameLevelDatas[indexLevel].properties.pointsRequiredToUnlock;
        }

        /// <summary>
        /// Adds value to a level's unlock requirement and saves that level at once. Unlike the
        /// getter, it does not clamp the index.
        /// </summary>
        private void OnChangePointsRequiredToUnlock(int value, int indexOffset = 0) 
        {
            int indexLevel = this.GameLevelIndex + indexOffset;
            if (DataIsNull(this.GameLevelDatas[indexLevel]))
            {
                this.GameLevelDatas[indexLevel] = GameLevelHandler.ReadData(indexLevel);
            }
            GameLevelProperties levelProperties = this.GameLevelDatas[indexLevel].properties;
            levelProperties.pointsRequiredToUnlock += value;
            this.GameLevelDatas[indexLevel].properties = levelProperties;
            GameLevelHandler.SaveData(this.GameLevelDatas, indexLevel);
        }

        /// <summary>
        /// Credits a star hit to the current level and decides completion. The balance is compared
        /// with the next level's requirement: with 60 points, a reward of 50 gives 110, which meets
        /// a default of 100, so the current level is marked completed and the next one unlocked.
        /// Below that, the current level is taken off the completed list.
        /// </summary>
        private void OnHitStarHandler(int rewardPoints) 
        {
            // The last level has no next level to unlock.
            if (this.GameLevelIndex >= this.GameLevelDatas.Length - 1) { return; }
            // The balance is saved before the check, so the points persist whether or not the
            // level unlocks.
            ChangePointsBalance(rewardPoints);
            if (GetPointsBalance() >= GetPointsRequiredToUnlock(1))
            {
                Player.Instance.Data.CompletedLevels.Add(this.GameLevelIndex);
                // Add followed by Distinct keeps each level number listed once when stars are hit
                // again.
                Player.Instance.Data.CompletedLevels = Player.Instance.Data.CompletedLevels.Distinct().ToList();
            
                Player.Instance.Data.UnlockedLevels.Add(this.GameLevelIndex + 1);
                Player.Instance.Data.UnlockedLevels = Player.Instance.Data.UnlockedLevels.Distinct().ToList();
    
                return;
            }
            if (Player.Instance.Data.CompletedLevels.Contains(this.GameLevelIndex))
            {
                Player.Instance.Data.CompletedLevels.Remove(this.GameLevelIndex);
            }
        }

        /// <summary>
        /// Empties the stored cell that an object was removed from. Only the first true flag is
        /// used, checked in the order grid, backpack; a shop item taken leaves a copy in its slot,
        /// so a stored shop cell is kept.
        /// </summary>
        private void ClearAt(Vector2Int Position, bool IsOnGrid, bool IsOnInventory, bool IsOnShop) 
        {
            Debug.Log(Position.ToString() + " Sync Object Position (Remove Data)");

            GameLevelData gameLevelData = this.GameLevelDatas[this.GameLevelIndex];

            GameInventoryData inventoryData = gameLevelData.inventoryData;
            GameGridData gridData = gameLevelData.gridData;

            CellData cellData = null;
            if (IsOnGrid)
            {
                cellData = gridData.Rows[Position.y].Cells[Position.x];
            }
            else if (IsOnInventory)
            {
                cellData = inventoryData.Rows[Position.y].Cells[Position.x];
            }
            // With no grid or backpack flag set there is no cell to clear.
            if (cellData == null) { return; }
            // All object references are dropped and Editable is reset, so UpdateGrid treats the
            // cell as empty.
            cellData.ObjectType = ObjectType.None;
            cellData.MirrorObject = null;
            cellData.LaserObject = null;
            cellData.StarObject = null;
            cellData.Editable = false;
        }

        /// <summary>
        /// Records a star reported by StarSystem into the stored cell it now occupies, overwriting
        /// whatever type the cell had. When several flags are set, grid wins over backpack and
        /// backpack over shop.
        /// </summary>
        private void UpdateStarData(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, StarType StarType, bool Editable, bool IsOnGrid, bool IsOnInventory, bool IsOnShop) 
        {
            Debug.Log(Position.ToString() + " Sync Star Position");

            GameLevelData gameLevelData = this.GameLevelDatas[this.GameLevelIndex];

            GameInventoryData inventoryData = gameLevelData.inventoryData;
            GameGridData gridData = gameLevelData.gridData;
            GameShopData shopData = gameLevelData.shopData;

            CellData cellData = null;
            if (IsOnGrid)
            {
                cellData = gridData.Rows[Position.y].Cells[Position.x];
            }
            else if (IsOnInventory)
            {
                cellData = inventoryData.Rows[Position.y].Cells[Position.x];
            }
            else if (IsOnShop)
            {
                cellData = shopData.Rows[Position.y].Cells[Position.x];
            }
            if (cellData == null) { return; }
            cellData.ObjectType = ObjectType.Star;
            // Backpack and shop objects are always stored as editable; on the grid the reported
            // flag decides. For example, IsOnGrid false with Editable false still stores true.
            cellData.Editable = !IsOnGrid || Editable;
            StarData starData = new StarData()
            {
                Position = Position,
                WorldPosition = WorldPosition,
                Rotation = Rotation,
                Type = StarType
            };
            cellData.StarObject = starData;
        }

        /// <summary>
        /// Same as UpdateStarData, for a laser reported by LaserSystem; its colour picks the prefab
        /// when UpdateGrid rebuilds the level.
        /// </summary>
        private void UpdateLaserData(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, Color LaserColor, bool Editable, bool IsOnGrid, bool IsOnInventory, bool IsOnShop) 
        {
            Debug.Log(Position.ToString() + " Sync Laser Position");

            GameLevelData gameLevelData = this.GameLevelDatas[this.GameLevelIndex];

            GameInventoryData inventoryData = gameLevelData.inventoryData;
            GameGridData gridData = gameLevelData.gridData;
            GameShopData shopData = gameLevelData.shopData;

            CellData cellData = null;
            if (IsOnGrid)
            {
                cellData = gridData.Rows[Position.y].Cells[Position.x];
            }
            else if (IsOnInventory)
            {
                cellData = inventoryData.Rows[Position.y].Cells[Position.x];
            }
            else if (IsOnShop)
            {
                cellData = shopData.Rows[Position.y].Cells[Position.x];
            }
            if (cellData == null) { return; }
            cellData.ObjectType = ObjectType.Laser;
            cellData.Editable = !IsOnGrid || Editable;
            LaserData laserData = new LaserData()
            {
                Position = Position,
                WorldPosition = WorldPosition,
                Rotation = Rotation,
                LaserColor = LaserColor
            };
            cellData.LaserObject = laserData;
        }

        /// <summary>
        /// Same as UpdateStarData, for a mirror reported by MirrorSystem; MirrorType picks the
        /// prefab when the level is rebuilt.
        /// </summary>
        private void UpdateMirrorData(Vector2Int Position, Vector3 WorldPosition, Vector3 Rotation, MirrorType MirrorType, bool Editable, bool IsOnGrid, bool IsOnInventory, bool IsOnShop) 
        {
            Debug.Log(Position.ToString() + " Sync Mirror Position");

            GameLevelData gameLevelData = this.GameLevelDatas[this.GameLevelIndex];

            GameInventoryData inventoryData = gameLevelData.inventoryData;
            GameGridData gridData = gameLevelData.gridData;
            GameShopData shopData = gameLevelData.shopData;

            CellData cellData = null;
            if (IsOnGrid)
            {
                cellData = gridData.Rows[Position.y].Cells[Position.x];
            }
            else if (IsOnInventory)
            {
                cellData = inventoryData.Rows[Position.y].Cells[Position.x];
            }
            else if (IsOnShop)
            {
                cellData = shopData.Rows[Position.y].Cells[Position.x];
            }
            if (cellData == null) { return; }
            cellData.ObjectType = ObjectType.Mirror;
            cellData.Editable = !IsOnGrid || Editable;
            MirrorData mirrorData = new MirrorData()
            {
                Position = Position,
                WorldPosition = WorldPosition,
                Rotation = Rotation,
                MirrorType = MirrorType
            };
            cellData.MirrorObject = mirrorData;
        }

        /// <summary>
        /// Reports whether a cache slot needs loading. Reading a field of a null reference throws,
        /// and the catch returns true. A loaded object returns false even if its own parts are
        /// null.
        /// </summary>
        private static bool DataIsNull(GameLevelData data) 
        {
            try
            {               
                _ = data.gridData;
                _ = data.shopData;
                _ = data.inventoryData;
                _ = data.properties;
            }
            catch { return true; }
            return false;
        }

        /// <summary>
        /// Selects which stored container UpdateGrid reads and which drag-and-drop type it assigns.
        /// </summary>
        public enum ObjectRootType
        {
            Inventory,
            Shop,
            Grid
        }
    }
}
