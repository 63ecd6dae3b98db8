/*
 * Passes a star's drag-and-drop events to its StarSystem: pick-up and drop call the matching
 * Actions, and each position update sends the world point of the stored position.
 */
using Scrpts.UI.Drag___Drop_System;

namespace Scrpts.UI
{
    public class StarRenderer : SystemRendererHandler
    {
        public StarSystem system;

        public override void OnPickUp()
        {
            base.OnPickUp();
            system.OnPickUp.Invoke();
        }
        /// <summary>
        /// base.OnDrag calls the overridden UpdatePosition, so dragging moves the star too.
        /// </summary>
        public override void OnDrag()
        {
            base.OnDrag();
        }
        public override void OnDropDown()
        {
            base.OnDropDown();
            system.OnDropDown.Invoke();
        }
        protected override void UpdatePosition()
        {
            base.UpdatePosition();
            system.UpdatePosition.Invoke(GetActuallyPosition());
        }
    }
}
