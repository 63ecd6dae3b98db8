/*
 * Serializable level data. A CellData records which kind of object a cell holds, keeps one field
 * each for laser, mirror and star data plus an editable flag, and starts as None. A new
 * GameGridData builds 21 rows made with RowData(21), and a new GameInventoryData builds 4 rows
 * made with RowData(6).
 */
using System;
using Scrpts.UI;

namespace Scrpts.Game_Level
{
    [Serializable]
    public class CellData
    {
        public ObjectType ObjectType;
        public LaserData LaserObject;
        public MirrorData MirrorObject;
        public StarData StarObject;
        public bool Editable;

        public CellData()
        {
            ObjectType = ObjectType.None;
        }
    }
    [Serializable]
    public class GameGridData
    {
        public RowData[] Rows;
        
        public GameGridData()
        {
            Rows = new RowData[21];
            for (int i = 0; i < Rows.Length; i++)
                Rows[i] = new RowData(21);
        }
    }
    [Serializable]
    public class GameInventoryData
    {
        public RowData[] Rows;
        
        public GameInventoryData()
        {
            Rows = new RowData[4];
            for (int i = 0; i < Rows.Length; i++)
                Rows[i] = new RowData(6);
        }
    }
}
