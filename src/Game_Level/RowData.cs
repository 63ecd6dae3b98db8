using System;

namespace Scrpts.Game_Level
{
	/// <summary>
	/// Represents a row of cells in the game grid.
	/// </summary>
	[Serializable]
	public class RowData
	{
		public CellData[] Cells;

		/// <summary>
		/// Initializes a new instance of the <see cref="RowData"/> class with the specified length.
		/// </summary>
		/// <param name="lenght">The length of the row.</param>
		public RowData(int lenght)
		{
			// Every cell gets a new CellData, so a fresh row holds no nulls. A negative length
			// throws.
			Cells = new CellData[lenght];

			for (int i = 0; i < Cells.Length; i++)
			{
				Cells[i] = new CellData();
			}
		}
	}
}
