/*
 * Lets the player drag a missile onto the ground from the HUD, then blocks further drags for ten
 * seconds while a fill image counts down.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Hud
{
    public class MissileDragger : GameplayUiDragger
    {
        public Image CountDownImage;

        public override GameplayDragType Type => GameplayDragType.Missile;

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (!CheckDragger()) return;
            base.OnBeginDrag(eventData);
            // The camera's y is raised to 40 while dragging and set back to 30 when the drag ends.
            _levelCamera.y = 40;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            if(!CheckDragger())  return;
            _levelCamera.y = 30;
            base.OnEndDrag(eventData);
            // Only the Ground layer within 100 units counts; a miss throws nothing.
            if (Physics.Raycast(_ray, out _hit, 100, 1 << LayerMask.NameToLayer("Ground")))
            {
                var results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);

                // Any UI element under the pointer means the drop landed on the HUD, so no missile
                // is thrown.
                if (results.Count > 0)
                {
                    dispatcher.Dispatch(GameplayDragEvent.TrooperMoveActive);
                    return;
                }
                
                dispatcher.Dispatch(GameplayDragEvent.ThrowMissile, _hit.point);
                StartCountDown();
            }           
            // Reached after a throw and after a ground miss, so trooper movement is re-enabled on
            // every path past the gate.
            dispatcher.Dispatch(GameplayDragEvent.TrooperMoveActive);
            
        }

        public void StartCountDown()
        {
            _drag = false;
            CountDownImage.fillAmount = 0;
            CountDownImage.DOKill();
            // Fills linearly from 0 to 1 over 10 s and only then allows dragging again.
            CountDownImage.DOFillAmount(1, 10).OnComplete(() =>
            {
                _drag = true;
            }).SetEase(Ease.Linear);
        }
    }
}
