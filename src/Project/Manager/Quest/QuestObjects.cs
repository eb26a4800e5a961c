/*
 * Per-quest scene references: processors index Targets for the guidance arrow and Dialogs by
 * position for dialog events.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
    [Serializable]
    public class QuestObjects
    {
        public Transform[] Targets;
        public QuestDialogList[] Dialogs;
        public string MetaKey;
        public GameObject NpcChar;
    }
}
