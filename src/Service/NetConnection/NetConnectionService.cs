using System.Collections;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.NetConnection
{
    /// <summary>
    /// Reads Application.internetReachability. The first status goes out on the frame after
    /// Init, later ones once a second when they change.
    /// </summary>
    public class NetConnectionService : INetConnectionService
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        private NetConnectionStatus _status = NetConnectionStatus.WaitForSignal;
        private Coroutine _coroutine;

        public bool Available
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public void Init(bool keepChecking)
        {
            var context = contextView.GetComponent<ContextView>();
            if (_coroutine != null) context.StopCoroutine(_coroutine);
            _status = NetConnectionStatus.WaitForSignal;
            _coroutine = context.StartCoroutine(Watch(keepChecking));
        }

        private IEnumerator Watch(bool keepChecking)
        {
            // The first check waits a frame, so a caller that listens and then retains gets
            // the event after both.
            yield return null;
            while (true)
            {
                var status = Available ? NetConnectionStatus.Reachable : NetConnectionStatus.NotReachable;
                if (status != _status)
                {
                    _status = status;
                    dispatcher.Dispatch(NetConnectionEvent.StatusChanged, status);
                }

                if (!keepChecking) break;
                yield return new WaitForSecondsRealtime(1f);
            }

            _coroutine = null;
        }
    }
}
