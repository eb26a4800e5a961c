/*
 * Coordinates several authentication providers with one backend authentication service, all
 * through the event dispatcher. Login finds every provider bound in the injection binder under a
 * ServiceType name, sorts them by Priority, initializes them, and waits until each one reports
 * back. It then picks the first connected provider as the default and logs the backend in with it,
 * or with the device account when none is connected. After that, provider and backend events drive
 * linking, user switches, re-registration, resets and re-login. _maps and _list hold the same
 * ProviderVo objects, and listeners are swapped in phases, so Login must run before any of the
 * later flows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service.Authentication.Events;
using Assets.Scripts.Service.Authentication.Providers;
using Assets.Scripts.Service.Authentication.Vo;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication
{
    public class AuthenticationModule : IAuthenticationModule
    {
        /// <summary>
        /// Both collections hold the same ProviderVo instances, the map for lookup by type and the
        /// list in priority order; only InitProviders fills them, so both are null until Login
        /// first runs.
        /// </summary>
        private Dictionary<ServiceType, ProviderVo> _maps;
        private List<ProviderVo> _list;
        /// <summary>
        /// ServiceType.Default here means the backend logs in with the device account; SetDefault
        /// and OnReset are the only places it is set.
        /// </summary>
        private ServiceType _defaultType; //인증 기본 서비스
        /// <summary>
        /// Last error snapshot from OnError; stays null until a backend error event arrives.
        /// </summary>
        private AuthenticationErrorVo _errorVo;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }


        [Inject]
        public IInjectionBinder injectionBinder { get; set; }


        [Inject]
        public IAuthenticationService authService { get; set; }


        public AuthenticationErrorVo ErrorVo
        {
            get { return _errorVo; }
        }


        /// <summary>
        /// While any provider is still uninitialized, this only registers the init-phase listeners
        /// and starts the providers, and the real login happens later in OnProviderInited; once all
        /// are initialized it logs in at once.
        /// </summary>
        public void Login()
        {
            if (!IsAllInited())
            {
                // Any of these three provider events means the provider has finished initializing,
                // so they share one handler; only LoggedIn also marks it linked.
                dispatcher.AddListener(AuthenticationProviderEvent.LoggedIn, OnProviderInited);
                dispatcher.AddListener(AuthenticationProviderEvent.LoginError, OnProviderInited);
                dispatcher.AddListener(AuthenticationProviderEvent.Inited, OnProviderInited);
                dispatcher.AddListener(AuthenticationServiceEvent.LoggedIn, OnServiceLoggedIn);
                dispatcher.AddListener(AuthenticationServiceEvent.Registered, OnRegistered);
                // AlreadyLoggedIn is handled like Registered, so both end in LoginInner.
                dispatcher.AddListener(AuthenticationServiceEvent.AlreadyLoggedIn, OnRegistered);
                dispatcher.AddListener(AuthenticationServiceEvent.ProviderRegister, OnProviderRegister);
                dispatcher.AddListener(AuthenticationServiceEvent.Reset, OnReset);
                dispatcher.AddListener(AuthenticationServiceEvent.LinkError, OnError);
                dispatcher.AddListener(AuthenticationServiceEvent.LoginError, OnError);
                dispatcher.AddListener(AuthenticationServiceEvent.RegisterError, OnError);
                dispatcher.AddListener(AuthenticationServiceEvent.ResetError, OnError);
                
                InitProviders();
            }
            else
            {
                LoginInner();
            }
        }


        /// <summary>
        /// ModuleState gets the _list reference itself, so the serialized report shows each
        /// provider's flags as they are when Report is called.
        /// </summary>
        private void OnError(IEvent payload)
        {
            _errorVo = new AuthenticationErrorVo
            {
                ServiceEventType = (AuthenticationServiceEvent) payload.type,
                ModuleState = _list,
                Connected = authService.Connected,
                IsDeviceAccount = authService.IsDeviceAccount,
                UserId = authService.UserId,
                DeviceId = SystemInfo.deviceUniqueIdentifier
            };
            authService.Report(JsonConvert.SerializeObject(_errorVo));
        }


        /// <summary>
        /// The backend found no user for this provider's account, so every other provider is
        /// unlinked and logged out, the backend session ends, and a new user is registered with
        /// this provider's credentials; ServiceType.Default is ignored.
        /// </summary>
        private void OnProviderRegister(IEvent payload)
        {
            var serviceType = (ServiceType) payload.data;
            if (serviceType == ServiceType.Default)
            {
                return;
            }

            // The Logout listener is off during the loop so Logout events raised synchronously by
            // these calls do not reach OnProviderLogout and start its own re-login; it is added
            // back afterwards.
            dispatcher.RemoveListener(AuthenticationProviderEvent.Logout, OnProviderLogout);
            foreach (var vo in _list)
            {
                if (vo.Type != serviceType)
                {
                    vo.IsLinked = false;
                    vo.Service.Logout();
                }
            }

            dispatcher.AddListener(AuthenticationProviderEvent.Logout, OnProviderLogout);
            // SetDefault runs after the backend logout, normally choosing the provider that was
            // kept; the _maps indexer throws KeyNotFoundException if serviceType is not a
            // discovered provider.
            Logout(request =>
            {
                SetDefault();
                var vo = _maps[serviceType];
                authService.Register(serviceType, vo.AccessToken, vo.Email, vo.Username, vo.PhotoUrl);
            });
        }


        /// <summary>
        /// For a device account every provider is unlinked and a fresh device account is
        /// registered; otherwise the current default provider stays linked and the user is
        /// registered again with its credentials. Example: a non-device account with _defaultType X
        /// skips X in the loop, then registers with X's token.
        /// </summary>
        private void OnReset(IEvent payload)
        {
            dispatcher.Dispatch(AuthenticationEvent.Reset);
            // Captured before the loop because SetDefault below may change _defaultType.
            var deviceServiceType = ServiceType.Default;
            if (!authService.IsDeviceAccount)
            {
                deviceServiceType = _defaultType;
            }

            dispatcher.RemoveListener(AuthenticationProviderEvent.Logout, OnProviderLogout);
            foreach (var vo in _list)
            {
                if (!authService.IsDeviceAccount && vo.Type == _defaultType)
                {
                    continue;
                }

                vo.IsLinked = false;
                vo.Service.Logout();
            }

            dispatcher.AddListener(AuthenticationProviderEvent.Logout, OnProviderLogout);
            SetDefault();
            if (authService.IsDeviceAccount)
            {
                // Forced to Default so the LoginInner that follows the Registered event uses the
                // device login.
                _defaultType = ServiceType.Default;
                authService.Register();
            }
            else if (deviceServiceType != ServiceType.Default)
            {
                var vo = _maps[deviceServiceType];
                authService.Register(deviceServiceType, vo.AccessToken, vo.Email, vo.Username, vo.PhotoUrl);
            }
        }


        /// <summary>
        /// Registration is followed by a normal login with the current default.
        /// </summary>
        private void OnRegistered(IEvent payload)
        {
            dispatcher.Dispatch(AuthenticationEvent.Registered);
            LoginInner();
        }


        /// <summary>
        /// Tries every ServiceType value as a binding name and keeps only those bound to an
        /// IAuthenticationProvider; Dictionary.Add throws ArgumentException if two providers report
        /// the same Type.
        /// </summary>
        private void InitProviders()
        {
            _maps = new Dictionary<ServiceType, ProviderVo>();
            _list = new List<ProviderVo>();

            var types = Enum.GetValues(typeof(ServiceType)).Cast<ServiceType>().ToList();
            foreach (var type in types)
            {
                var binding = injectionBinder.GetBinding<IAuthenticationProvider>(type);
                if (binding == null)
                {
                    continue;
                }

                var provider = injectionBinder.GetInstance<IAuthenticationProvider>(type);
                var vo = new ProviderVo {Service = provider};

                _maps.Add(vo.Type, vo);
                _list.Add(vo);
            }

            // Ascending Priority: with priorities 2 and 1, the provider with 1 is checked first by
            // SetDefault and PhotoUrl.
            _list.Sort((vo, serviceVo) => vo.Priority.CompareTo(serviceVo.Priority));

            // Init runs only after every entry exists, so events raised during Init find their
            // type in _maps.
            foreach (var vo in _list)
            {
                vo.Service.Init();
            }
        }


        private void OnServiceLoggedIn(IEvent payload)
        {
            dispatcher.Dispatch(AuthenticationEvent.LoggedIn);
        }


        /// <summary>
        /// Events with no data or an unknown type are ignored and do not count toward
        /// initialization.
        /// </summary>
        private void OnProviderInited(IEvent payload)
        {
            if (payload.data == null)
            {
                return;
            }

            var type = (ServiceType) payload.data;
            if (!_maps.ContainsKey(type))
            {
                return;
            }

            _maps[type].IsInited = true;
            _maps[type].IsLinked = (AuthenticationProviderEvent) payload.type == AuthenticationProviderEvent.LoggedIn;

            // After the last provider reports, the init listeners are replaced by the steady-state
            // ones, then the default is chosen and the backend login starts.
            if (IsAllInited())
            {
                dispatcher.RemoveListener(AuthenticationProviderEvent.LoggedIn, OnProviderInited);
                dispatcher.RemoveListener(AuthenticationProviderEvent.LoginError, OnProviderInited);
                dispatcher.RemoveListener(AuthenticationProviderEvent.Inited, OnProviderInited);

                dispatcher.AddListener(AuthenticationProviderEvent.LoggedIn, OnProviderLoggedIn);
                dispatcher.AddListener(AuthenticationServiceEvent.Linked, OnProviderLinked);
                dispatcher.AddListener(AuthenticationServiceEvent.AlreadyLinked, OnProviderLinked);
                dispatcher.AddListener(AuthenticationServiceEvent.SwitchUser, OnSwitchUser);
                dispatcher.AddListener(AuthenticationServiceEvent.LinkError, OnProviderLinkError);
                dispatcher.AddListener(AuthenticationProviderEvent.Logout, OnProviderLogout);

                SetDefault();
                LoginInner();
            }
        }


        /// <summary>
        /// The backend matched this provider's account to another user, so every other provider is
        /// unlinked and logged out, the backend session ends, and login runs again with the default
        /// re-chosen.
        /// </summary>
        private void OnSwitchUser(IEvent payload)
        {
            var type = (ServiceType) payload.data;

            dispatcher.RemoveListener(AuthenticationProviderEvent.Logout, OnProviderLogout);
            foreach (var vo in _list)
            {
                if (vo.Type != type)
                {
                    vo.IsLinked = false;
                    vo.Service.Logout();
                }
            }

            dispatcher.AddListener(AuthenticationProviderEvent.Logout, OnProviderLogout);
            Logout(request =>
            {
                SetDefault();
                LoginInner();
            });
        }


        private void OnProviderLinkError(IEvent payload)
        {
            var type = (ServiceType) payload.data;
            dispatcher.Dispatch(AuthenticationEvent.Error);
        }


        /// <summary>
        /// Marks the provider linked and forwards the type to listeners of
        /// AuthenticationEvent.Linked; unknown types are ignored.
        /// </summary>
        private void OnProviderLinked(IEvent payload)
        {
            var type = (ServiceType) payload.data;
            if (!_maps.ContainsKey(type))
            {
                return;
            }

            _maps[type].IsLinked = true;
            dispatcher.Dispatch(AuthenticationEvent.Linked, type);
        }


        /// <summary>
        /// A provider login after initialization links that provider's account to the current
        /// backend user.
        /// </summary>
        private void OnProviderLoggedIn(IEvent payload)
        {
            var type = (ServiceType) payload.data;
            Link(type);
        }


        /// <summary>
        /// Forwards the logout; for a non-device account, if no provider is still connected, the
        /// backend session ends and login falls back to the device account, because SetDefault then
        /// finds nothing connected.
        /// </summary>
        private void OnProviderLogout(IEvent payload)
        {
            var type = (ServiceType) payload.data;
            if (!_maps.ContainsKey(type))
            {
                return;
            }

            dispatcher.Dispatch(AuthenticationEvent.Logout, type);

            if (authService.IsDeviceAccount)
            {
                return;
            }

            var result = true;
            foreach (var vo in _list)
            {
                if (vo.Service.Connected)
                {
                    result = false;
                }
            }

            if (result)
            {
                Logout(request =>
                {
                    SetDefault();
                    LoginInner();
                });
            }
        }


        /// <summary>
        /// Picks the first connected provider in priority order. Example: list [A not connected, B
        /// connected, C connected] gives B; all disconnected gives ServiceType.Default.
        /// </summary>
        private void SetDefault()
        {
            for (var i = 0; i < _list.Count; i++)
            {
                var vo = _list[i];
                if (vo.Service.Connected)
                {
                    _defaultType = vo.Type;
                    return;
                }
            }

            _defaultType = ServiceType.Default;
        }


        /// <summary>
        /// A null list means InitProviders never ran; an empty list gives true, because All is true
        /// for no elements.
        /// </summary>
        private bool IsAllInited()
        {
            if (_list == null)
            {
                return false;
            }

            return _list.All(vo => vo.IsInited);
        }


        /// <summary>
        /// _defaultType is set only from _list entries or to Default, so the map lookup finds it
        /// here.
        /// </summary>
        private void LoginInner()
        {
            dispatcher.Dispatch(AuthenticationEvent.LoggingIn);
            if (_defaultType == ServiceType.Default)
            {
                authService.Login();
            }
            else
            {
                authService.Login(_defaultType, _maps[_defaultType].Service.AccessToken);
            }
        }


        public void Logout(ServiceCallback callback)
        {
            authService.Logout(callback);
        }


        public void Reset()
        {
            authService.Reset();
        }


        /// <summary>
        /// Types that were not discovered are ignored; the service's parameter order puts photoUrl
        /// before email.
        /// </summary>
        public void Link(ServiceType type)
        {
            if (!_maps.ContainsKey(type))
            {
                return;
            }

            var vo = _maps[type];
            authService.Link(type, vo.AccessToken, vo.PhotoUrl, vo.Email, vo.Username);
        }


        /// <summary>
        /// Returns the photo of the first provider in priority order that is initialized, linked,
        /// connected and has a non-empty URL, else an empty string.
        /// </summary>
        public string PhotoUrl
        {
            get
            {
                for (var i = 0; i < _list.Count; i++)
                {
                    var vo = _list[i];

                    if (!vo.IsInited)
                    {
                        continue;
                    }

                    if (!vo.IsLinked)
                    {
                        continue;
                    }

                    if (!vo.Connected)
                    {
                        continue;
                    }

                    if (vo.Service.PhotoUrl != string.Empty)
                    {
                        return vo.Service.PhotoUrl;
                    }
                }

                return string.Empty;
            }
        }


        /// <summary>
        /// Calls to this method are removed at compile time unless DEVELOPMENT_BUILD is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        private void Log(string message)
        {
            Debug.LogWarning("AuthenticationModule > " + message);
        }


        /// <summary>
        /// Run by the framework when the binding is torn down; removes the steady-state listeners
        /// and the backend LoggedIn listener.
        /// </summary>
        [Deconstruct]
        public void OnDeconstruct()
        {
            Debug.Log("AuthenticationModel > Deconstruct");
            dispatcher.RemoveListener(AuthenticationProviderEvent.LoggedIn, OnProviderLoggedIn);
            dispatcher.RemoveListener(AuthenticationServiceEvent.Linked, OnProviderLinked);
            dispatcher.RemoveListener(AuthenticationServiceEvent.AlreadyLinked, OnProviderLinked);
            dispatcher.RemoveListener(AuthenticationServiceEvent.SwitchUser, OnSwitchUser);
            dispatcher.RemoveListener(AuthenticationServiceEvent.LinkError, OnProviderLinkError);
            dispatcher.RemoveListener(AuthenticationProviderEvent.Logout, OnProviderLogout);
            dispatcher.RemoveListener(AuthenticationServiceEvent.LoggedIn, OnServiceLoggedIn);
        }
    }
}
