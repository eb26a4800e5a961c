/*
 * Serializable snapshot of the authentication service's state. It holds an event type, which
 * Json.NET writes as its enum name, each provider's state, a connected flag and the user and
 * device identifiers.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Service.Authentication.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Assets.Scripts.Service.Authentication.Vo
{
    [Serializable]
    public class AuthenticationErrorVo
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public AuthenticationServiceEvent ServiceEventType { get; set; }
        public List<ProviderVo> ModuleState { get; set; }
        public bool Connected { get; set; }
        public bool IsDeviceAccount { get; set; }
        public string UserId { get; set; }
        public string DeviceId { get; set; }
    }
}
