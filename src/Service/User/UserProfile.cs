using System;

namespace Assets.Scripts.Service.User
{
    /// <summary>
    /// The sender of a chat message; UserId is the backend's user id.
    /// </summary>
    [Serializable]
    public class UserProfile
    {
        public int UserId;
        public string UserName;
    }
}
