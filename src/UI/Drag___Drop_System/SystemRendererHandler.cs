/*
 * Base for components that follow an ObjectUIExtension on the same GameObject: Awake subscribes to
 * its pick-up, drag and drop events, and OnDestroy removes the same handlers. Each event stores
 * the object's current position through the overridable UpdatePosition, and on drop a GridCell
 * parent is selected. Subclasses read the stored screen position as a world point through
 * GetActuallyPosition.
 */
using Scrpts.Game_Level;
using UnityEngine;

namespace Scrpts.UI.Drag___Drop_System
{ 
    public abstract class SystemRendererHandler : MonoBehaviour
    {
        private ObjectUIExtension ObjectUIExtension;
        
        private Vector2 lastCachedPosition;

        public virtual void Awake()
        {
            // The component must exist, because the subscriptions below use it without a check.
            TryGetComponent(out ObjectUIExtension);
            ObjectUIExtension.OnPickUpObject += OnPickUp;
            ObjectUIExtension.OnDragObject += OnDrag;
            ObjectUIExtension.OnDropDownObject += OnDropDown;
        }
        public virtual void OnDestroy()
        {
            ObjectUIExtension.OnPickUpObject -= OnPickUp;
            ObjectUIExtension.OnDragObject -= OnDrag;
            ObjectUIExtension.OnDropDownObject -= OnDropDown;
        }

        private void Start()
        {
            lastCachedPosition = transform.position;
        }
        public virtual void OnPickUp()
        {
            UpdatePosition();
        }
        public virtual void OnDrag()
        {
            UpdatePosition();
        }
        public virtual void OnDropDown()
        {
            UpdatePosition();
            if (transform.parent.TryGetComponent<GridCell>(out GridCell cell))
                cell.SelectCell();
        }
        protected virtual void UpdatePosition()
        {
            lastCachedPosition = transform.position;
        }
        protected Vector2 GetActuallyPosition()
        {
            Vector2 position = lastCachedPosition;
            // Converted with the main camera; returning it as a Vector2 drops the resulting z.
            return Camera.main.ScreenToWorldPoint(position);
        }
    }
}
