using System;
using UnityEngine;
using Scrpts.UI;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Represents the data for a mirror in the game.
	/// </summary>
	[Serializable]
	public class MirrorData
	{
		/// <summary>
		/// The integer Position and the Vector3 WorldPosition are stored independently.
		/// </summary>
		public Vector2Int Position;
		public Vector3 WorldPosition;
		public Vector3 Rotation;
		public MirrorType MirrorType;
	}
}
