/*
 * Forwards a laser's drag lifecycle to its LaserSystem. The base handler runs first, and then
 * pickup and drop reach the system's delegates. Each position update hands the system the new
 * position, which the beam's origin moves to.
 */
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using EdgeCollider2D = UnityEngine.EdgeCollider2D;

namespace Scrpts.UI
{
    public class LaserRenderer : SystemRendererHandler
    {
        [SerializeField] private LaserSystem system;

        public override void OnPickUp()
        {
            base.OnPickUp();
            system.OnPickUp();
        }

        public override void OnDrag()
        {
            base.OnDrag();
        }

        public override void OnDropDown()
        {
            base.OnDropDown();
            system.OnDropDown();
        }

        protected override void UpdatePosition()
        {
            base.UpdatePosition();
            system.UpdatePosition(GetActuallyPosition());
        }
    }
}
