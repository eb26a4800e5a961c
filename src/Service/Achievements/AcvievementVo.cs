using System;

namespace Assets.Scripts.Service.Achievements
{
    /// <summary>
    /// One entry of the achievements list.
    /// </summary>
    [Serializable]
    public class AcvievementVo
    {
    }
}
