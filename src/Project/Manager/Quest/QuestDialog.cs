/*
 * Serializable dialog steps that Unity stores on scene objects. QuestDialogList wraps the array
 * because Unity does not serialize nested arrays directly.
 */
using System;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
    [Serializable]
    public class QuestDialog
    {
        public Transform FocusTarget;
        public float FocusDuration = 1.0f;
        public string DialogKey;
        public bool CutTransition;
        public CharEnum Char;
        public bool FreezeCam;
    }

    [Serializable]
    public class QuestDialogList
    {
        public QuestDialog[] Dialog;
    }
}
