/*
 * Grenade form of the HUD dragger: a drag released over the ground throws a grenade at the hit
 * point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Project.View.Hud
{
    public class GrenadeDragger : GameplayUiDragger
    {
        public override GameplayDragType Type
        {
            get { return GameplayDragType.Grenade; }
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            // Repeated because the base returns silently; the base call also fills _ray and hides
            // the proxy.
            if (!CheckDragger()) return;
            base.OnEndDrag(eventData);
            // Casts up to 100 units against the Ground layer only; any UI element under the
            // pointer cancels the throw.
            if (Physics.Raycast(_ray, out _hit, 100, 1 << LayerMask.NameToLayer("Ground")))
            {
                List<RaycastResult> uiElements = new List<RaycastResult>();
                EventSystem.current.RaycastAll (eventData, uiElements);
                if (uiElements.Count > 0) {
                    dispatcher.Dispatch(GameplayDragEvent.TrooperMoveActive);
                    return;
                } 
                dispatcher.Dispatch(GameplayDragEvent.ThrowGrenade, _hit.point);
            }
            // Reached whether or not a grenade was thrown, so DraggerRunning is cleared.
            dispatcher.Dispatch(GameplayDragEvent.TrooperMoveActive);
        }
    }
}
