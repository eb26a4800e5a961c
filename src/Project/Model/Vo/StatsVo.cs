/*
 * A string-to-integer map, created empty with each instance.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
    [Serializable]
    public class StatsVo
    {
        public Dictionary<string, int> Map = new Dictionary<string, int>();
    }
}
