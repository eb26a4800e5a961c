/*
 * Implements IAuthenticationService without any network calls, choosing which backend event to
 * dispatch from a string kept in PlayerPrefs under _serviceType's name. Login and Link read that
 * string and dispatch the matching event, which drives the flows in AuthenticationModule. Register
 * deletes the string and marks a device account, so a later Login dispatches LoggedIn. Reset only
 * dispatches Reset, leaving the module to run its reset flow.
 */
using System;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Authentication.Events;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.Impl
{
    public class DummyAuthService : IAuthenticationService
    {
        /// <summary>
        /// Never assigned in this class, so every PlayerPrefs lookup uses the name of the enum's
        /// default value as its key.
        /// </summary>
        private ServiceType _serviceType;
        private bool _connected;
        private bool _isDeviceAccount;


        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }


        /// <summary>
        /// Marks the service connected and reads the device-account flag from whether a
        /// "DeviceAccount" key exists; without a stored action it just dispatches LoggedIn.
        /// </summary>
        public void Login()
        {
            Debug.Log("AuthService > Login ");
            _connected = true;
            _isDeviceAccount = PlayerPrefs.HasKey("DeviceAccount");

            if (!PlayerPrefs.HasKey(_serviceType.ToString()))
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.LoggedIn);
                return;
            }

            var action = PlayerPrefs.GetString(_serviceType.ToString());
            // Checks are substring matches in this order, so a value containing both "Register"
            // and "LoginError" takes the Register branch; Register then dispatches Registered, and
            // the module logs in again.
            if (action.Contains("Register"))
            {
                Register();
            }
            else if (action.Contains("LoginError"))
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.LoginError);
            }
            else
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.LoggedIn);
            }
        }


        public bool Connected
        {
            get { return _connected; }
        }


        public string UserId
        {
            get { return null; }
        }


        public string AccessToken { get; private set; }


        public bool IsDeviceAccount
        {
            get { return _isDeviceAccount; }
        }


        public void Logout(ServiceCallback callback)
        {
            Debug.Log("AuthService > Logout");
        }


        /// <summary>
        /// Without a stored action the link succeeds; otherwise the first matching substring picks
        /// the event, and a value matching none dispatches nothing. Example: "NotLinked" dispatches
        /// ProviderRegister, which starts the module's re-registration flow.
        /// </summary>
        public void Link(ServiceType type, string accessToken, string photoUrl, string email, string userName)
        {
            Debug.Log("AuthService > Link "+ type + accessToken + email + userName);
            
            if (!PlayerPrefs.HasKey(_serviceType.ToString()))
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.Linked, type);
                return;
            }

            var action = PlayerPrefs.GetString(_serviceType.ToString());
            
            if (action.Contains("AlreadyLinked"))
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.AlreadyLinked, type);
            }
            else if (action.Contains("SwitchUser"))
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.SwitchUser, type);
            }
            else if (action.Contains("LinkError"))
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.LinkError, type);
            }
            else if (action.Contains("NotLinked"))
            {
                dispatcher.Dispatch(AuthenticationServiceEvent.ProviderRegister, type);
            }
        }

        

        /// <summary>
        /// Type and token are only logged; the result depends on the stored action, as in Login().
        /// </summary>
        public void Login(ServiceType type, string accessToken)
        {
            Debug.Log(type + accessToken);
            Login();
        }


        public void Register()
        {
            Register(ServiceType.Default, "deviceid", string.Empty, string.Empty, string.Empty);
        }


        /// <summary>
        /// Whatever the type, this deletes the stored action and marks a device account before
        /// dispatching Registered.
        /// </summary>
        public void Register(ServiceType type, string externalId, string email, string username, string photourl)
        {
            PlayerPrefs.DeleteKey(_serviceType.ToString());

            Debug.Log("AuthService > Register");
            _isDeviceAccount = true;
            dispatcher.Dispatch(AuthenticationServiceEvent.Registered);
        }

        public void Reset()
        {
            Debug.Log("AuthService > Reset");
            dispatcher.Dispatch(AuthenticationServiceEvent.Reset);
        }


        /// <summary>
        /// Only writes the serialized error to the Unity log.
        /// </summary>
        public void Report(string errorInfo)
        {
            Debug.Log(errorInfo);
        }
        
        public void Report(string errorInfo, string errorInfo2)
        {
            
        }
    }
}
