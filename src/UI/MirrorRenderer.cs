/*
 * Relays a mirror's drag lifecycle to its MirrorSystem. On pickup the system is told before the
 * base handler runs, while on drop and position updates the base handler runs first.
 */
using Scrpts.UI;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;

namespace Scrpts.UI
{
    public class MirrorRenderer : SystemRendererHandler
    {
        [SerializeField] private MirrorSystem system;

        public override void OnPickUp()
        {
            system.OnPickUp();
            base.OnPickUp();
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
