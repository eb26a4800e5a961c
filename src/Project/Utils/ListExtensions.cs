using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Utils
{
    public static class ListExtensions
    {
        /// <summary>
        /// A shallow copy, so the original can be changed while the copy is iterated.
        /// </summary>
        public static List<T> CopyList<T>(this List<T> list)
        {
            return new List<T>(list);
        }

        /// <summary>
        /// The skill group a skill type belongs to; each type is its own group.
        /// </summary>
        public static SkillType GetSkillType(this SkillType type)
        {
            return type;
        }
    }
}
