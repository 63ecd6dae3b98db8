/*
 * Grid cells share one static UpdateUI event, so a cell that is selected or pressed broadcasts its
 * column and row to every cell. Each cell then shows the image on its first child only when the
 * position is its own and the flag says it has an object. Free cells neither send nor react.
 */
using Scrpts.UI;
using System;
using UnityEngine;

namespace Scrpts
{
    public class GridCell : MonoBehaviour
    {
        public Action SelectCell;

        [SerializeField] private Transform _tranform;
        [SerializeField] private CellType type;
        public delegate void UpdateUIDelegate(Vector2Int position, bool hasItem);
        public static event UpdateUIDelegate UpdateUI;

        private void Awake()
        {
            _tranform = transform;
            SelectCell += OnSelectCell;
            UpdateUI += UpdateCellUI;
        }

        private void OnDestroy()
        {
            UpdateUI -= UpdateCellUI;
            SelectCell -= OnSelectCell;
        }

        public void UpdateGridCell()
        {
            
        }

        private void OnSelectCell()
        {
            // Only a grid cell selects; a drop in the backpack or the shop leaves the grid as it is.
            if (type == CellType.Free) { return; }
            // x is the cell's place within its row and y is the row's place in the container; the
            // third cell of the second row is (2, 1).
            Vector2Int position = new Vector2Int(transform.GetSiblingIndex(), transform.parent.GetSiblingIndex());
            UpdateUI?.Invoke(position, true);
        }

        private void UpdateCellUI(Vector2Int position, bool cellHasObject)
        {
            if(type == CellType.Free)
            {
                return;
            }

            bool EqualPosition = transform.GetSiblingIndex() == position.x && transform.parent.GetSiblingIndex() == position.y;
            if (transform.childCount > 0)
            {
                if (transform.GetChild(0).TryGetComponent<UnityEngine.UI.Image>(out UnityEngine.UI.Image _image))
                {
                    // A press sends false, which turns every image off; a selection sends true, so
                    // only the selected cell's image shows.
                    _image.enabled = (EqualPosition && cellHasObject);
                }
            }
        }

        public void OnPointerDownHandler()
        {
            if(type == CellType.Free)
            {
                return;
            }

            Vector2Int position = new Vector2Int(transform.GetSiblingIndex(), transform.parent.GetSiblingIndex());
            UpdateUI?.Invoke(position, false);
        }
    }
}
