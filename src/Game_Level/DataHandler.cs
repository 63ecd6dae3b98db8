using System.IO;
using UnityEngine;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Handles the management of data files for the game.
	/// </summary>
	public static class DataHandler
	{
		/// <summary>
		/// This root is relative, so files resolve against the process working directory, for
		/// example Data/Grid/GridLevelData_0.json.
		/// </summary>
		const string Path = "Data";
		const string EditorPath = "D:\\Projects\\Unity\\Projects\\Gra_2D_Zlecenie\\Assets\\Data";

		/// <summary>
		/// Checks if a file or directory exists at the specified path.
		/// </summary>
		/// <param name="path">The path to check.</param>
		/// <returns>True if the file or directory exists, false otherwise.</returns>
		public static bool FileExist(string path)
		{
			// True for either a file or a directory, which lets it serve as the folder check
			// before CreateDirectory.
			return File.Exists(path) || Directory.Exists(path);
		}

		/// <summary>
		/// Gets the combined path of a folder and a file.
		/// </summary>
		/// <param name="folder">The folder path.</param>
		/// <param name="fileName">The file name.</param>
		/// <returns>The combined path.</returns>
		public static string GetPath(string folder, string fileName)
		{
			Debug.Log(Path);
			return System.IO.Path.Combine(Path, folder, fileName) ?? "";
		}

		/// <summary>
		/// Gets the combined path of a folder.
		/// </summary>
		/// <param name="folder">The folder path.</param>
		/// <returns>The combined path.</returns>
		public static string GetFolderPath(string folder)
		{
			Debug.Log(Path);
			return System.IO.Path.Combine(Path, folder) ?? "";
		}
	}
}
