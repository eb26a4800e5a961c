/*
 * Serializable data for one info highlight, edited in the Inspector: a target transform with spot
 * size and offsets, plus description text and its color.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Info
{
    [System.Serializable]
    public class InfoObjects
    {
        [Header("Spot Datas")] public Transform SpotTarget;
        public Vector2 SpotSize = Vector2.one;
        public Vector2 ShiftSpot = Vector2.zero;
        public Vector2 ShiftText = Vector2.zero;

        [Header("Text Datas")] public string Description;
        public Color   TextColor = Color.white;        
    }
}
