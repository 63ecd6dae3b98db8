/*
 * Concrete draggable item: each pointer handler runs the base class's drag-and-drop logic first
 * and then raises its own event, so subscribers such as SystemRendererHandler see the item already
 * moved or reparented.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scrpts.UI.Drag___Drop_System
{ 
    /// <summary>
    /// The base class reads this Image in Awake and toggles its raycastTarget.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class ObjectUIExtension : ObjectUIExtensionBase
    {
        public event System.Action OnPickUpObject;
        public event System.Action OnDragObject;
        public event System.Action OnDropDownObject;
        public override void Awake()
        {
            base.Awake();
        }
        public override void OnPointerDown(PointerEventData eventData = null)
        {
            base.OnPointerDown(eventData);
            
            // Raised even when the base refused a purchase and returned early.
            OnPickUpObject?.Invoke();
        }
        public override void OnDrag(PointerEventData eventData = null)
        {
            base.OnDrag(eventData);
            
            OnDragObject?.Invoke();
        }
        public override void OnPointerUp(PointerEventData eventData = null)
        {
            base.OnPointerUp(eventData);
            
            OnDropDownObject?.Invoke();
        }
    }
}
