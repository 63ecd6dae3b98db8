using System;
using UnityEngine;
using Scrpts.UI;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Represents the data for a star in the game.
	/// </summary>
	[Serializable]
	public class StarData
	{
		public Vector2Int Position;
		public Vector3 WorldPosition;
		public Vector3 Rotation;
		public StarType Type;
	}
}
