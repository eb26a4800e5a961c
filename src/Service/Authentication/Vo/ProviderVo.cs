/*
 * Serializable record of one authentication provider. Most of its properties read straight through
 * to the wrapped IAuthenticationProvider, so they reflect its live state at the moment they are
 * read or serialized. IsInited and IsLinked are stored on this object instead. Each pass-through
 * getter throws if Service has not been set.
 */
using Assets.Scripts.Service.Authentication.Providers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Assets.Scripts.Service.Authentication.Vo
{
    [Serializable]
    public class ProviderVo
    {
        [JsonIgnore]
        private IAuthenticationProvider _service;

        /// <summary>
        /// Json.NET writes this as the enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ServiceType Type
        {
            get { return Service.Type; }
        }

        /// <summary>
        /// The provider object itself is left out of the JSON; only the values read from it are
        /// written.
        /// </summary>
        [JsonIgnore]
        public IAuthenticationProvider Service
        {
            get { return _service; }
            set { _service = value; }
        }

        public int Priority
        {
            get{ return Service.Priority; }
        }
        
        public bool IsInited { get; set; }

        public bool IsLinked { get; set; }

        public bool Connected
        {
            get { return Service.Connected; }
        }

        public string AccessToken
        {
            get{ return Service.AccessToken; }
        }

        public string UserId
        {
            get{ return Service.UserId; }
        }

        public string Username
        {
            get{ return Service.Username; }
        }

        public string PhotoUrl
        {
            get { return Service.PhotoUrl; }
        }

        public string Email
        {
            get { return Service.Email; }
        }

    }
}
