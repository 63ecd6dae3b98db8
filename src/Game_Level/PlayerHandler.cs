using System.IO;
using UnityEngine;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Provides methods for saving and reading player data to and from a JSON file.
	/// </summary>
	public static class PlayerHandler
	{
		private const string PlayerDataPath = "Player";
		private const string PlayerDataFileName = "PlayerData";

		/// <summary>
		/// Saves the player data to a JSON file.
		/// </summary>
		/// <param name="data">The player data to save.</param>
		public static void SaveData(this PlayerData data)
		{
			// Writes the single player file, Player/PlayerData.json.
			SavePlayerData(data);
		}

		private static void SavePlayerData(PlayerData data)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(PlayerDataPath)))
			{
				Directory.CreateDirectory(DataHandler.GetFolderPath(PlayerDataPath));
			}

			string fileName = $"{PlayerDataFileName}.json";
			string path = DataHandler.GetPath(PlayerDataPath, fileName);
			// Serialized with JsonUtility, including both level lists. ReadPlayerData must parse
			// with the same serializer.
			string jsonData = JsonUtility.ToJson(data);
			File.WriteAllText(path, jsonData);
		}

		/// <summary>
		/// Reads the player data from a JSON file.
		/// </summary>
		/// <param name="playerData">The player data to read.</param>
		/// <param name="readedData">The readed player data.</param>
		public static void ReadData(this PlayerData playerData, out PlayerData readedData)
		{
			// The passed-in value is discarded. The loaded data comes back only through
			// readedData, so callers must use the out value.
			playerData = new PlayerData();
			ReadPlayerData(ref playerData);

			readedData = playerData;
		}

		private static void ReadPlayerData(ref PlayerData data)
		{
			if (!DataHandler.FileExist(DataHandler.GetFolderPath(PlayerDataPath)))
			{
				// With no folder or no file, this falls back to a fresh PlayerData with only level
				// 0 unlocked.
				data = new PlayerData();
				return;
			}

			string fileName = $"{PlayerDataFileName}.json";
			string path = DataHandler.GetPath(PlayerDataPath, fileName);
			if (!DataHandler.FileExist(path))
			{
				data = new PlayerData();
				return;
			}

			string jsonData = File.ReadAllText(path);
			PlayerData parsedData = JsonUtility.FromJson<PlayerData>(jsonData);
			data = parsedData;
		}
	}
}
