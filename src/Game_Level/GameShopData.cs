using System;
using UnityEngine;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Represents the shop data for a game level.
	/// </summary>
	[Serializable]
	public class GameShopData
	{
		public RowData[] Rows;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameShopData"/> class.
		/// </summary>
		public GameShopData()
		{
			// A default shop is 4 rows of 6 cells, 24 cells in total.
			Rows = new RowData[4];

			for (int i = 0; i < Rows.Length; i++)
			{
				Rows[i] = new RowData(6);
			}
		}
	}
}
