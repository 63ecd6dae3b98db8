using System;
using UnityEngine;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Represents the data for a laser in the game.
	/// </summary>
	[Serializable]
	public class LaserData
	{
		/// <summary>
		/// The integer Position and the Vector3 WorldPosition are stored independently.
		/// </summary>
		public Vector2Int Position;
		public Vector3 WorldPosition;
		public Vector3 Rotation;
		public Color LaserColor;
	}
}
