/*
 * Serializable pair of a scene Transform and a string key.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
    [Serializable]
    public class DialogVo
    {
        public Transform Target;
        public string Key;
    }
}
