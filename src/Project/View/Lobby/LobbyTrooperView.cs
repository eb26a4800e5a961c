/*
 * Shows one lobby trooper: assigning Vo swaps the shared mesh and material to the trooper's lobby
 * model, and slot items are child objects switched on by index or all switched off.
 */
using Assets.Scripts.Project.Model.Team;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyTrooperView : MonoBehaviour
    {
        private PlayerTrooperVo _vo;
        public SkinnedMeshRenderer Renderer;
        public GameObject[] SlotItems;

        public PlayerTrooperVo Vo
        {
            get { return _vo; }
            set
            {
                _vo = value;
                Renderer.sharedMesh = _vo.Trooper.Asset.LobbyModel;
                Renderer.sharedMaterial = _vo.Trooper.Asset.LobbyMaterial;
            }
        }

        public void SetSlotItem(int index)
        {
            // An index outside SlotItems throws.
            SlotItems[index].SetActive(true);
        }

        public void RemoveSlotItem()
        {
            foreach (GameObject slotItem in SlotItems)
            {
                slotItem.SetActive(false);
            }
        }
    }
}
