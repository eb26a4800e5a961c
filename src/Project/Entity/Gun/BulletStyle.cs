/*
 * Trail look for one bullet style, picked by skill index.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Gun
{
    [Serializable]
    public class BulletStyle
    {
        public float Width;
        public float Time;
        public Gradient Gradient;
    }
}
