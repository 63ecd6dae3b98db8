/*
 * Stores each level as JSON files under the Data root: grid, inventory and shop in the Grid,
 * Inventory and Shop folders, and level properties in LevelData, one file per level named
 * base_index.json. Save and read come in two overloads. The array overloads cover grid, inventory
 * and shop only, and the index overloads add level properties. Each writer creates its folder
 * before writing. Each reader puts a new default object in place whenever a folder or file is
 * missing, so callers get a non-null part for every field a reader fills. The index in the file
 * name is the only link between a level's four files.
 */
using System.IO;
using UnityEngine;
using Newtonsoft.Json;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Provides methods for saving and reading game level data from files.
	/// </summary>
	public static class GameLevelHandler
	{
		/// <summary>
		/// Folder names under the Data root; GetFolderPath joins them, so GameGridPath resolves to
		/// Data combined with Grid, a path relative to the working directory.
		/// </summary>
		public const string GameGridPath = "Grid";
		public const string InventoryGridPath = "Inventory";
		public const string ShopGridPath = "Shop";
		public const string LevelDataPath = "LevelData";

		/// <summary>
		/// Base file names; for index 3 the grid file is GridLevelData_3.json inside the Grid
		/// folder, and the other three parts follow the same pattern.
		/// </summary>
		public const string GameGridBaseFileName = "GridLevelData";
		public const string InventoryGridBaseFileName = "InventoryLevelData";
		public const string ShopGridBaseFileName = "ShopLevelData";
		public const string LevelDataBaseFileName = "LevelData";

		/// <summary>
		/// Saves the specified game level data to files.
		/// </summary>
		/// <param name="data">The game level data to save.</param>
		public static void SaveData(this GameLevelData[] data)
		{
			// Each element's position in the array becomes its file index, so data[0] goes to the
			// _0.json files; this overload writes no level properties.
			SaveGridData(data);
			SaveInventoryData(data);
			SaveShopData(data);
		}

		/// <summary>
		/// Saves the specified game level data to files at the specified index.
		/// </summary>
		/// <param name="data">The game level data to save.</param>
		/// <param name="index">The index of the game level data.</param>
		public static void SaveData(this GameLevelData[] data, int index)
		{
			// The index has to lie within data, or the indexer throws before any file is written.
			GameLevelData levelData = data[index];

			SaveGridData(levelData, index);
			SaveInventoryData(levelData, index);
			SaveShopData(levelData, index);
			// Level properties are saved only by this overload, using Newtonsoft instead of
			// JsonUtility.
			SaveLevelData(levelData, index);
		}

		private static void SaveGridData(GameLevelData[] data)
		{
			// File.WriteAllText does not create missing directories, so the folder is created
			// before anything is written.
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(GameGridPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(GameGridPath));
			}

			for (int i = 0; i < data.Length; i++)
			{
				string fileName = $"{GameGridBaseFileName}_{i}.json";
				string path = DataHandler.GetPath(GameGridPath,fileName);
				// JsonUtility writes only the Unity-serializable fields of gridData; ReadGridData
				// parses with JsonUtility too, so both sides use the same format.
				string jsonData = JsonUtility.ToJson(data[i].gridData);
				// Overwrites any file with the same index; files left from an earlier, longer save
				// keep their higher indices and are not removed.
				File.WriteAllText(path, jsonData);
			}
		}

		/// <summary>
		/// Writes the same file name the array loop uses for that index, so a level saved either
		/// way is found by both read overloads.
		/// </summary>
		private static void SaveGridData(GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(GameGridPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(GameGridPath));
			}

			string fileName = $"{GameGridBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(GameGridPath, fileName);
			string jsonData = JsonUtility.ToJson(data.gridData);
			File.WriteAllText(path, jsonData);
		}

		/// <summary>
		/// Same create-then-write pattern as SaveGridData, applied to inventoryData.
		/// </summary>
		private static void SaveInventoryData(GameLevelData[] data)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(InventoryGridPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(InventoryGridPath));
			}

			for (int i = 0; i < data.Length; i++)
			{
				string fileName = $"{InventoryGridBaseFileName}_{i}.json";
				string path = DataHandler.GetPath(InventoryGridPath, fileName);
				string jsonData = JsonUtility.ToJson(data[i].inventoryData);
				File.WriteAllText(path, jsonData);
			}
		}

		private static void SaveInventoryData(GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(InventoryGridPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(InventoryGridPath));
			}

			string fileName = $"{InventoryGridBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(InventoryGridPath, fileName);
			string jsonData = JsonUtility.ToJson(data.inventoryData);
			File.WriteAllText(path, jsonData);
		}

		/// <summary>
		/// Same create-then-write pattern as SaveGridData, applied to shopData.
		/// </summary>
		private static void SaveShopData(GameLevelData[] data)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(ShopGridPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(ShopGridPath));
			}

			for (int i = 0; i < data.Length; i++)
			{
				string fileName = $"{ShopGridBaseFileName}_{i}.json";
				string path = DataHandler.GetPath(ShopGridPath, fileName);
				string jsonData = JsonUtility.ToJson(data[i].shopData);
				File.WriteAllText(path, jsonData);
			}
		}

		private static void SaveShopData(GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(ShopGridPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(ShopGridPath));
			}

			string fileName = $"{ShopGridBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(ShopGridPath, fileName);
			string jsonData = JsonUtility.ToJson(data.shopData);
			File.WriteAllText(path, jsonData);
		}

		private static void SaveLevelData(GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(LevelDataPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(LevelDataPath));
			}

			string fileName = $"{LevelDataBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(LevelDataPath, fileName);
			// Properties go through Newtonsoft, so ReadLevelData must parse them with JsonConvert
			// and not JsonUtility.
			string jsonData = JsonConvert.SerializeObject(data.properties);
			File.WriteAllText(path, jsonData);
		}

		/// <summary>
		/// Reads the game level data from files.
		/// </summary>
		/// <returns>An array of game level data.</returns>
		public static GameLevelData[] ReadData()
		{
			// The capacity is fixed at 1000 slots whatever the number of files, so a file with
			// index 1000 or above is never read.
			GameLevelData[] data =  new GameLevelData[1000];
			for (int i = 0; i < data.Length; i++)
			{
				// Each slot gets its own GameLevelData first, so the readers below can assign
				// fields directly.
				data[i] = new GameLevelData();
			}

			// The three readers each set only their own field, so their order does not matter;
			// properties are not read here and stay as new GameLevelData leaves them.
			ReadGridData(ref data);
			ReadInvntoryData(ref data);
			ReadShopData(ref data);

			return data;
		}

		/// <summary>
		/// Reads the game level data from files at the specified index.
		/// </summary>
		/// <param name="index">The index of the game level data.</param>
		/// <returns>The game level data at the specified index.</returns>
		public static GameLevelData ReadData(int index)
		{
			GameLevelData data = new GameLevelData();

			// Unlike the array overload, this one also loads level properties.
			ReadGridData(ref data, index);
			ReadInvntoryData(ref data, index);
			ReadShopData(ref data, index);
			ReadLevelData(ref data, index);

			return data;
		}

		private static void ReadGridData(ref GameLevelData[] data)
		{
			// With no Grid folder, all 1000 slots get a default grid and no file is opened.
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(GameGridPath)))
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i].gridData = new GameGridData();
				}
				return;
			}

			// Counts every file in the folder, one a level. The game saves only the levels it
			// opens, so the numbering has gaps and every slot is looked up.
			int files = new DirectoryInfo(DataHandler.GetFolderPath(GameGridPath)).GetFiles().Length;
			// With no file every slot gets a default grid.
			if (files == 0)
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i].gridData = new GameGridData();
				}
				return;
			}

			// The loop looks up every index from 0 to 999 by name; the file count is used only for
			// the empty check and the log.
			for (int i = 0; i < data.Length; i++)
			{
				string fileName = $"{GameGridBaseFileName}_{i}.json";
				string path = DataHandler.GetPath(GameGridPath, fileName);
				if (!DataHandler.FileExist(path))
				{
					// Logs once per missing index; with files for only indices 0 to 2, this prints
					// 997 lines for the folder.
					Debug.Log($"i-{i} ,  data.lenght-{data.Length} ,  files.count-{files}");
					data[i].gridData = new GameGridData();
					continue;
				}
				string jsonData = File.ReadAllText(path);
				// There is no try/catch here, so an exception from parsing a malformed file
				// propagates out of ReadData and no array is returned.
				GameGridData parsedData = JsonUtility.FromJson<GameGridData>(jsonData);
				data[i].gridData = parsedData;
			}
		}

		/// <summary>
		/// The single-level read falls back to a default grid when either the folder or the file is
		/// missing.
		/// </summary>
		private static void ReadGridData(ref GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(GameGridPath)))
			{
				data.gridData = new GameGridData();
				return;
			}

			string fileName = $"{GameGridBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(GameGridPath, fileName);
			if(!DataHandler.FileExist(path))
			{
				data.gridData = new GameGridData();
				return;
			}

			string jsonData = File.ReadAllText(path);
			GameGridData parsedData = JsonUtility.FromJson<GameGridData>(jsonData);
			data.gridData = parsedData;
		}

		/// <summary>
		/// Inventory counterpart of ReadGridData, with the same default-on-missing handling for
		/// every slot.
		/// </summary>
		private static void ReadInvntoryData(ref GameLevelData[] data)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(InventoryGridPath)))
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i].inventoryData = new GameInventoryData();
				}
				return;
			}

			// Uses the same counting as ReadGridData: every file in the Inventory folder.
			int files = new DirectoryInfo(DataHandler.GetFolderPath(InventoryGridPath)).GetFiles().Length;
			if (files == 0)
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i].inventoryData = new GameInventoryData();
				}
				return;
			}

			for (int i = 0; i < data.Length; i++)
			{
				string fileName = $"{InventoryGridBaseFileName}_{i}.json";
				string path = DataHandler.GetPath(InventoryGridPath, fileName);
				if (!DataHandler.FileExist(path))
				{
					Debug.Log($"i-{i} ,  data.lenght-{data.Length} ,  files.count-{files}");
					data[i].inventoryData = new GameInventoryData();
					continue;
				}
				string jsonData = File.ReadAllText(path);
				GameInventoryData parsedData = JsonUtility.FromJson<GameInventoryData>(jsonData);
				data[i].inventoryData = parsedData;
			}
		}

		private static void ReadInvntoryData(ref GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(InventoryGridPath)))
			{
				data.inventoryData = new GameInventoryData();
				return;
			}

			string fileName = $"{InventoryGridBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(InventoryGridPath, fileName);
			if (!DataHandler.FileExist(path))
			{
				data.inventoryData = new GameInventoryData();
				return;
			}

			string jsonData = File.ReadAllText(path);
			GameInventoryData parsedData = JsonUtility.FromJson<GameInventoryData>(jsonData);
			data.inventoryData = parsedData;
		}

		/// <summary>
		/// Shop counterpart of ReadGridData, with the same default-on-missing handling for every
		/// slot.
		/// </summary>
		private static void ReadShopData(ref GameLevelData[] data)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(ShopGridPath)))
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i].shopData = new GameShopData();
				}
				return;
			}

			// Uses the same counting as ReadGridData: every file in the Shop folder.
			int files = new DirectoryInfo(DataHandler.GetFolderPath(ShopGridPath)).GetFiles().Length;
			if (files == 0)
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i].shopData = new GameShopData();
				}
				return;
			}

			for (int i = 0; i < data.Length; i++)
			{
				string fileName = $"{ShopGridBaseFileName}_{i}.json";
				string path = DataHandler.GetPath(ShopGridPath, fileName);
				if (!DataHandler.FileExist(path))
				{
					Debug.Log($"i-{i} ,  data.lenght-{data.Length} ,  files.count-{files}");
					data[i].shopData = new GameShopData();
					continue;
				}
				string jsonData = File.ReadAllText(path);
				GameShopData parsedData = JsonUtility.FromJson<GameShopData>(jsonData);
				data[i].shopData = parsedData;
			}
		}

		private static void ReadShopData(ref GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(ShopGridPath)))
			{
				data.shopData = new GameShopData();
				return;
			}

			string fileName = $"{ShopGridBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(ShopGridPath, fileName);
			if(!DataHandler.FileExist(path))
			{
				data.shopData = new GameShopData();
				return;
			}

			string jsonData = File.ReadAllText(path);
			GameShopData parsedData = JsonUtility.FromJson<GameShopData>(jsonData);
			data.shopData = parsedData;
		}

		/// <summary>
		/// Properties are parsed with JsonConvert to match how SaveLevelData wrote them.
		/// </summary>
		private static void ReadLevelData(ref GameLevelData data, int index)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(LevelDataPath)))
			{
				data.properties = new GameLevelProperties();
				return;
			}

			string fileName = $"{LevelDataBaseFileName}_{index}.json";
			string path = DataHandler.GetPath(LevelDataPath,fileName);
			if (!DataHandler.FileExist(path))
			{
				data.properties = new GameLevelProperties();
				return;
			}

			string jsonData = File.ReadAllText(path);
			GameLevelProperties parsedData = JsonConvert.DeserializeObject<GameLevelProperties>(jsonData);
			// Whatever pointsBalance was saved, the returned properties always start with it at 0.
			parsedData.pointsBalance = 0;
			data.properties = parsedData;
		}
	}
}
