/*
 * Sends JSON requests through a coroutine to one of several numbered backend servers and passes
 * the parsed response to the request's callback. ConnectServer builds the address, logs the
 * exchange, attaches the session cookie and sends the request. It then checks for network errors,
 * HTTP errors and response codes before it calls back. On a network error with a live connection
 * it retries on a random untried server, and it reports ServerDown once no untried server is left.
 */
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Service.Logging.Vo;
using Assets.Scripts.Service.NetConnection;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Project.Services
{
	public class BackendService : IBackendService
	{
		/// <summary>
		/// Static, so every instance shares the session; only a login response sets it.
		/// </summary>
		private static string _sessionId;
		private int _currentServerId;
		private List<int> _tryList;
		private string _serverUrl;
		/// <summary>
		/// Holds at most the three latest exchanges for GetLastRequests.
		/// </summary>
		private Queue<RequestResponseLogger> _requestResponseList;

		public const string ServerUrl = "api{0}.game-backend.example";
		public const int ServerCount = 3;

        private MonoBehaviour _root;

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public INetConnectionService netConnectionService { get; set; }

		public string GetServerUrl()
		{
			return _serverUrl;
		}

		[PostConstruct]
		public void OnPostConstruct()
		{
			_root = contextView.GetComponent<ContextView>();
			_tryList = new List<int>();
			// The upper bound is exclusive, so the starting server is 1, 2 or 3.
			_currentServerId = UnityEngine.Random.Range(1, ServerCount + 1);
			_requestResponseList = new Queue<RequestResponseLogger>();
		}

		private void ChangeServer()
		{
			if (_tryList.Count == 0)
			{
				return;
			}

			// Removing the chosen id means each other server is tried at most once per Request.
			var newId = _tryList[UnityEngine.Random.Range(0, _tryList.Count)];
			_tryList.Remove(newId);
			_currentServerId = newId;
			_serverUrl = string.Format(ServerUrl, _currentServerId);
			dispatcher.Dispatch(SystemEvent.ServerChanged);
		}

		private void RefreshTryList()
		{
			_tryList.Clear();
			for (var i = 1; i <= ServerCount; i++)
			{
				_tryList.Add(i);
			}

			// With current server 2, this leaves [1, 3].
			_tryList.Remove(_currentServerId);
		}

		public void Request(RequestVo request)
		{
			RefreshTryList();
			_root.StartCoroutine(ConnectServer(request));
		}

		private IEnumerator ConnectServer(RequestVo request)
		{
            var adress = SetupAdress(request);
			var logger = LogRequest(request, adress);
			var www = InitRequest(request, adress);

			yield return SendWebRequest(www);

			// The login cookie is read before the error checks, so even a failed login response
			// can set the session.
			SetSessionCookie(request, www);
			if (CheckForErrors(www, request))
			    yield break;

		    if (CheckResponseCodes(request, www, logger))
		        yield break;

		    // Reached only when no check stopped the coroutine, after the body has parsed into a
		    // GenericResponseVo.
		    if (request.Callback != null)
			{
				request.Callback(request);
			}

			request.Dispose();
		}

		private static void SetSessionCookie(RequestVo request, UnityWebRequest www)
		{
			if (request.Command == "login")
			{
				string setCookieHeader = www.GetResponseHeader("SET-COOKIE");
				if (setCookieHeader != null)
				{
					// Keeps the text before the first ';', so "sid=abc; Path=/" becomes "sid=abc".
					var elements = setCookieHeader.Split(';');
					if (elements[0] != null)
					{
						_sessionId = elements[0];
					}
				}
			}
		}

		private static object SendWebRequest(UnityWebRequest www)
		{
			// A Cookie header already set on the request takes precedence over the stored session.
			if (_sessionId != null && string.IsNullOrEmpty(www.GetRequestHeader("Cookie")))
			{
				www.SetRequestHeader("Cookie", _sessionId);
			}


			return www.SendWebRequest();
		}

		private static UnityWebRequest InitRequest(RequestVo request, string adress)
		{
			var www = new UnityWebRequest(adress, request.Type);
			// Only a non-empty Data string is sent, as a UTF-8 body; responses are always
			// buffered.
			if (string.IsNullOrEmpty(request.Data) == false)
				www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(request.Data));
			www.downloadHandler = new DownloadHandlerBuffer();
			www.SetRequestHeader("Content-Type", "application/json");
			return www;
		}

		private string SetupAdress(RequestVo request)
		{
		    // Also refreshes _serverUrl, which GetServerUrl returns, to the current server.
		    _serverUrl = string.Format(ServerUrl, _currentServerId);
		    var path = "https://" + _serverUrl + "/" + request.Command;

		    Debug.Log(path + ">REQUESTED: " + request.Command + " - " + request.Type);

		    return path;
		}

        private bool CheckResponseCodes(RequestVo request, UnityWebRequest www, RequestResponseLogger logger)
        {
            Debug.Log(www.downloadHandler.text);
		    var json = www.downloadHandler.text;
            logger.Response = json;
		    // Returning true stops the coroutine; an empty or unparseable body reports code 4000.
		    if (string.IsNullOrEmpty(json))
		    {
			    dispatcher.Dispatch(ServerEvent.ResponseCodePanel, 4000);
			    return true;
			}

			try
		    {
		        request.Response = JsonConvert.DeserializeObject<GenericResponseVo>(json);

		    }
		    catch (Exception)
		    {
                dispatcher.Dispatch(ServerEvent.ResponseCodePanel, 4000);
                return true;
            }

		    // Codes 1000 and 2000 are forwarded to ResponseCodePanel; any other code continues to
		    // the callback.
		    if (request.Response.responseCode == 1000)
		    {
		        dispatcher.Dispatch(ServerEvent.ResponseCodePanel, request.Response.responseCode);
		        return true;
		    }

		    if (request.Response.responseCode == 2000)
		    {
		        dispatcher.Dispatch(ServerEvent.ResponseCodePanel, request.Response.responseCode);
		        return true;
		    }

		    return false;

        }

        private RequestResponseLogger LogRequest(RequestVo request, string adress)
		{
			// Dequeuing when three entries are queued keeps the queue at three after the enqueue.
			if (_requestResponseList.Count > 2)
				_requestResponseList.Dequeue();
			var logger = new RequestResponseLogger();
			logger.Address = adress;
			logger.Command = request.Command;
			logger.Request = request.Data;
			_requestResponseList.Enqueue(logger);
			return logger;
		}

		public string GetLastRequests()
		{
			var item = string.Empty;
			// A serialization failure yields an empty string instead of throwing.
			try
			{
				item = JsonConvert.SerializeObject(_requestResponseList);
			}
			catch (Exception)
			{
			}
			return item;
		}

		private bool CheckForErrors(UnityWebRequest www, RequestVo request)
		{		
			// Report commands skip every error check and go straight to response parsing.
			if (request.Command == "report")
			{
				return false;
			}

		    if (www.isNetworkError)
		    {
			    if (netConnectionService.Available)
				{
					if (_tryList.Count == 0)
					{
						dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ServerDown);
						return true;
					}

					ChangeServer();
					// The retry starts a new coroutine without refreshing the try list; returning
					// true ends this coroutine.
					_root.StartCoroutine(ConnectServer(request));
				}
			    else
			    {
				    dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.NoConnection);
				}
				return true;
			}	

			// HTTP errors are not retried on another server.
			if (www.isHttpError)
			{
				dispatcher.Dispatch(SystemEvent.ServerError, ErrorCode.ServerError);
				return true;
			}		

			return false;
		}
	}
}
