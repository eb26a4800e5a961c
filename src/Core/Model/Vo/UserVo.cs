using System;

namespace Assets.Scripts.Core.Model.Vo
{
    /// <summary>
    /// The saved user record of the player model.
    /// </summary>
    [Serializable]
    public class UserVo
    {
    }
}
