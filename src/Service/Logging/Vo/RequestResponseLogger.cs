using System;

namespace Assets.Scripts.Service.Logging.Vo
{
	/// <summary>
	/// One backend exchange kept for error reports: the address, the command, the body sent and
	/// the text answered.
	/// </summary>
	[Serializable]
	public class RequestResponseLogger
	{
		public string Address;
		public string Command;
		public string Request;
		public string Response;
	}
}
