/*
 * Plain data record pairing a template GameObject with a key and a count.
 */
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Pool
{
    public class ObjectPoolVo
    {
        public GameObject Template;
        public string Key;
        public int Count;
    }
}
