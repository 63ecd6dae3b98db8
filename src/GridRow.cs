/*
 * Fills a row with cell prefabs when its AddCells delegate is invoked and stores them in Cells.
 * Each level button component gets a level number built from pages of 25, the row index and the
 * column.
 */
using UnityEngine;

namespace Scrpts
{
    public class GridRow : MonoBehaviour
    {
        public System.Action<GameObject, int, int> AddCells;
        public System.Action RemoveCells;
        public GridCell[] Cells;

        private void Awake()
        {
            AddCells += OnAddCells;
            RemoveCells += OnRemoveCells;
        }

        private void OnDestroy()
        {
            AddCells -= OnAddCells;
            RemoveCells -= OnRemoveCells;
        }

        private void OnAddCells(GameObject prefab, int cellCount, int index)
        {
            GridCell[] cells = new GridCell[cellCount];

            for (int i = 0; i < cellCount; i++)
            {
                GridCell newCell = Instantiate(prefab, transform).GetComponent<GridCell>();

                // If is level button get current level and init data
                int currentLevel = transform.parent.parent.GetSiblingIndex() * 25 + index * cellCount + i;

                if (newCell.TryGetComponent<UI.LevelButtonRenderer>(out var rend))
                {
                    rend.Init(currentLevel);
                }

                currentLevel = transform.parent.GetSiblingIndex() * 25 + index * cellCount + i;

                if (newCell.TryGetComponent<UI.LevelButtonSystem>(out var system))
                {
                    system.Init(currentLevel);
                }

                newCell.UpdateGridCell();
                cells[i] = newCell;
            }

            Cells = cells;
        }

        private void OnRemoveCells()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
