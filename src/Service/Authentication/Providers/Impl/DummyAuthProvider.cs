/*
 * Imitates an authentication provider without any external service. Init marks it as Facebook with
 * priority 2 and announces Inited unless it is already connected. Login either reports LoginError
 * when the public Error flag is set or connects with a name picked at random, and Logout drops the
 * connection. Its public fields let state be preset before Init or Login runs.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.Providers.Impl
{
    public class DummyAuthProvider : IAuthenticationProvider
    {
        public bool _connected;
        public string _username;
        public string _userId;
        public bool Error;
        public string _email;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public void Init()
        {
            // Type is assigned before the dispatch below, so the Inited payload reads Facebook.
            Type = ServiceType.Facebook;
            Priority = 2;

            // A preset connected state skips the Inited event.
            if (_connected)
                return;

            dispatcher.Dispatch(Authentication.Events.AuthenticationProviderEvent.Inited, Type);
        }

        public void Login()
		{
			if (Connected)
				return;

            // Error imitates a failed login, and the provider stays disconnected.
            if (Error)
            {
                dispatcher.Dispatch(Authentication.Events.AuthenticationProviderEvent.LoginError, Type);
                return;
            }

            _connected = true;
            _username = GetRandom(new[]
            {
                "John",
                "Sally",
                "Jimmy",
                "Caroline"
            });
            dispatcher.Dispatch(Authentication.Events.AuthenticationProviderEvent.LoggedIn, Type);
        }

        public bool Connected
        {
            get { return _connected; }
        }

        public string Username
        {
            get { return _username; }
        }

        public string UserId
        {
            get { return _userId; }
        }

        public string AccessToken { get; private set; }

        public string PhotoUrl { get; set; }

        public Texture2D Photo { get; set; }

		public string Email
		{
			get { return _email; }
		}

        public ServiceType Type { get; set; }

        public int Priority { get; set; }

        public void Logout()
        {
            if (!Connected)
                return;

            _connected = false;
            _username = string.Empty;
            dispatcher.Dispatch(Authentication.Events.AuthenticationProviderEvent.Logout, Type);
        }

        private static string GetRandom(System.Collections.Generic.IList<string> list)
        {
            // Unity's integer Random.Range excludes the upper bound, so with the four names the
            // index runs from 0 to 3.
            return list[Random.Range(0, list.Count)];
        }
    }
}
