using System;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	/// <summary>
	/// An error report: the code, where it came from, and the request and response text around it.
	/// </summary>
	[Serializable]
	public class ReportVo
	{
		public ErrorCode Error;
		public ErrorSource Source;
		public string UserId;
		public string DeviceId;
		public string ReportRequest;
		public string ReportResponse;

		public ReportVo()
		{
		}

		public ReportVo(ErrorCode error, ErrorSource source, string reportRequest, string reportResponse)
		{
			Error = error;
			Source = source;
			ReportRequest = reportRequest;
			ReportResponse = reportResponse;
		}
	}
}
