/*
 * Rebuilds a grid of row and cell prefabs under a container whenever GridSize differs from the
 * last size built, which it checks each frame. Each rebuild clears the old rows and has each new
 * row create its own cells.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts
{
    public class GameGridControler : MonoBehaviour
    {
        [Header("UI Settings")]
        public Vector2Int GridSize;
        [Space(10)]
        public Transform GridContainer;

        [Space(10)]
        [SerializeField] private GameObject RowPrefab;
        [SerializeField] private GameObject CellPrefab;

        private Vector2Int _LastGridSize;

        private void Awake()
        {
            // Starting from zero makes the first Update build the grid, unless GridSize is itself
            // zero.
            _LastGridSize = Vector2Int.zero;
        }

        void Update()
        {
            if (_LastGridSize != GridSize)
            {
                UpdateGrid(GridSize);
                _LastGridSize = GridSize;
            }
        }

        private void UpdateGrid(Vector2Int gridSize)
        {
            RemoveRows();
            AddRows(gridSize);
        }

        private void RemoveRows()
        {
            for (int i = 0; i < GridContainer.transform.childCount; i++)
            {
                // Destroy takes effect only after the current frame's updates, so childCount holds
                // steady during the loop and each index still points at a child.
                Destroy(GridContainer.transform.GetChild(i).gameObject);
            }
        }

        private void AddRows(Vector2Int gridSize)
        {
            for (int i = 0; i < gridSize.y; i++)
            {
                GridRow _row = Instantiate(RowPrefab, GridContainer.transform).GetComponent<GridRow>();
                // Instantiate runs the row's Awake when the prefab is active, which wires AddCells
                // before this call.
                _row.AddCells(CellPrefab, gridSize.x, i);
            }
        }
    }
}
