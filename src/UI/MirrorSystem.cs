/*
 * Keeps a mirror's save data in step with drag and drop. Update reads the parent
 * ObjectUIExtension's ActuallyRowType into three placement flags. OnPickUp reports the last saved
 * slot through RemoveData and raises OnPickUpMirror, while OnDropDown reports the new slot through
 * SaveData and raises OnDropDownMirror after a short delay. These Actions and UpdatePosition are
 * wired to the handlers in Awake. A slot is the pair of sibling indexes of the parent's parent and
 * of that transform's parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Scrpts.Game_Level;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scrpts.UI
{
    public class MirrorSystem : MonoBehaviour
    {
        public Action OnPickUp;
        public Action OnDropDown;
        public Action<Vector2> UpdatePosition;

        public MirrorType MirrorType;
        
        [SerializeField] private bool IsOnGrid;
        [SerializeField] private bool IsOnInventory;
        [SerializeField] private bool IsOnShop;
        [SerializeField] private Vector2Int LastPosition;

        /// <summary>
        /// Arguments: slot, parent world position, parent Euler rotation, mirror type, editable
        /// flag, then the grid, inventory and shop flags.
        /// </summary>
        public static event Action<Vector2Int, Vector3, Vector3, MirrorType, bool, bool, bool, bool> SaveData;
        public static event Action<Vector2Int, bool, bool, bool> RemoveData;

        public static event Action<ObjectUIExtension> OnPickUpMirror; 
        public static event Action OnDropDownMirror;

        public static void OnDropDownMirror_Invoke() => OnDropDownMirror?.Invoke();
        private void Awake()
        {
            // The drop event is delayed, so SaveData listeners run before OnDropDownMirror
            // listeners even though DropDownHandler is added first.
            OnDropDown += DropDownHandler;
            OnDropDown += SaveMirrorData;
            OnPickUp += PickUpHandler;
            // Removal uses the flags from the last Update, taken before this pick-up, and the slot
            // from the last save.
            OnPickUp += RemoveMirrorData;
            UpdatePosition += OnUpdatePosition;
        }
        private void OnDestroy()
        {
            UpdatePosition -= OnUpdatePosition;
            OnPickUp -= RemoveMirrorData;
            OnPickUp -= PickUpHandler;
            OnDropDown -= SaveMirrorData;
            OnDropDown -= DropDownHandler;
        }
        private void Update()
        {
            // At most one of the three flags is true, since all of them test the same
            // ActuallyRowType.
            IsOnGrid = transform.parent.TryGetComponent<ObjectUIExtension>(out ObjectUIExtension gridExtension) && gridExtension.ActuallyRowType == Scrpts.UI.Drag___Drop_System.Type.GameGrid;
            IsOnInventory = transform.parent.TryGetComponent<ObjectUIExtension>(out ObjectUIExtension inventoryExtension) && inventoryExtension.ActuallyRowType == Scrpts.UI.Drag___Drop_System.Type.Backpack;
            IsOnShop = transform.parent.TryGetComponent<ObjectUIExtension>(out ObjectUIExtension shopExtension) && shopExtension.ActuallyRowType == Scrpts.UI.Drag___Drop_System.Type.Shop;
        }
        private void DropDownHandler() => StartCoroutine(OnDropDownMirrorDelayed());
        private IEnumerator OnDropDownMirrorDelayed()
        {
            // Listeners run only after the end of this frame and the next fixed step.
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();
            OnDropDownMirror?.Invoke();
        }
        private void PickUpHandler() => OnPickUpMirror?.Invoke(transform.parent.GetComponent<ObjectUIExtension>());
        private void OnUpdatePosition(Vector2 position) => transform.position = position;
        private void SaveMirrorData()
        {
            if (IsOnGrid || IsOnInventory || IsOnShop)
            {
                Transform parent = transform.parent;
                Transform parentOfParent = parent.parent;
                // A parent's parent at sibling index 3, under a transform at index 5, gives (3,
                // 5).
                Vector2Int position = new Vector2Int(parentOfParent.GetSiblingIndex(), parentOfParent.parent.GetSiblingIndex());
                Vector3 cachedPosition = parent.position;
                Vector3 cachedRotation = parent.rotation.eulerAngles;
                bool cachedEditableMode = parent.GetComponent<ObjectUIExtension>().EditableObject;
                SaveData?.Invoke(position, cachedPosition, cachedRotation, MirrorType, cachedEditableMode, IsOnGrid, IsOnInventory, IsOnShop);
                LastPosition = position;
            }
        }
        private void RemoveMirrorData()
        {
            if (IsOnGrid || IsOnInventory || IsOnShop)
            {
                RemoveData?.Invoke(LastPosition, IsOnGrid, IsOnInventory, IsOnShop);
            }
        }
    }
}
