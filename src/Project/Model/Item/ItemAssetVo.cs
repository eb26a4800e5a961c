/*
 * A ScriptableObject asset holding item presentation entries, each of which pairs a meta key and a
 * name with a sprite, a mesh and an audio clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Item
{
    [Serializable]
    public class ItemAssetDataObject : ScriptableObject
    {
        public List<ItemAssetVo> List;
    }

    [Serializable]
    public class ItemAssetVo
    {
        public string MetaKey;
        public string Name;
        public Sprite Thumbnail;
        public Mesh Model;
        public AudioClip AudioClip;
    }
}
