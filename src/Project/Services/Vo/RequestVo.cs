using System;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Services.Vo
{
	/// <summary>
	/// One backend call: the command path, the HTTP verb, the JSON body and the callback that gets
	/// the parsed response.
	/// </summary>
	public class RequestVo : IDisposable
	{
		public string Command;
		public string Type;
		public ServiceCallback Callback;
		public GenericResponseVo Response;

		public string Data { get; private set; }

		/// <summary>
		/// A string is sent as it is (string.Empty sends no body); any other object is sent as its
		/// JSON.
		/// </summary>
		public void SetData(object data)
		{
			Data = data as string ?? JsonConvert.SerializeObject(data);
		}

		public void Dispose()
		{
			Callback = null;
			Response = null;
		}
	}
}
