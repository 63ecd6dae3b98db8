/*
 * Holds a player's progress as lists of level indices; a new instance starts with level 0
 * unlocked, nothing completed and LastLevel 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Represents the data of a player.
	/// </summary>
	[Serializable]
	public class PlayerData
	{
		public uint ID;
		public string Name;
		[Space(10)]   public List<int> UnlockedLevels;
		public List<int> CompletedLevels;
		public int LastLevel;
		public PlayerData()
		{
			UnlockedLevels = new List<int> { 0 };
			CompletedLevels = new List<int>();
			LastLevel = 0;
		}
	}
}
