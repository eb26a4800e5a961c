using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Utils
{
    /// <summary>
    /// Payload of SystemEvent.ReportError: the error, where it happened, and the request data with
    /// whatever came back (a response, an exception or a text) appended after " >> ".
    /// </summary>
    public class ErrorReporter
    {
        public ErrorCode Error;
        public ErrorSource Source;
        public string ReportResponse;

        public ErrorReporter(ErrorCode error, ErrorSource source, string data, object extra = null)
        {
            Error = error;
            Source = source;
            ReportResponse = data;
            if (extra != null)
            {
                ReportResponse += " >> " + (extra is string || extra is Exception ? extra.ToString() : JsonConvert.SerializeObject(extra));
            }
        }
    }
}
