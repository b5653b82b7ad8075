/*
 * Holds one log entry with its timestamp, type, status, description and optional exception, and
 * renders it as a single line of text.
 */
using System;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace SELTARIX.Core.ErrorManagement
{
    public class LogItem
    {
	    public LogItem() {
		    Occured = DateTime.Now; 
	    }

		public DateTime Occured { get; set; }

		public LogItemType Type { get; set; }

		public Exception Exception { get; set; }

		public string Description { get; set; }

		public TaskEventType TaskEventType { get; set; }

		public LogItemStatus LogItemStatus { get; set; }

		public string UserInfo { get; set; }


		public string Message
	    {
		    get
		    {
				// Falls back to Description when there is no exception or its message is empty.
				if (Exception == null || string.IsNullOrEmpty(Exception.Message))
				{
					return Description;
				}
				return Exception.Message;
			}
		}

	    public override string ToString()
	    {
		    // Enum.GetName returns null for an undefined Type value, which string.Format prints as
		    // empty.
		    var s =
				string.Format("[{0}] {1} > {2}",
					Enum.GetName(typeof(LogItemType), Type),
					Occured.ToString(),
					Description
					);

		    if (Exception != null)
		    {
			    s += string.Format(" >> Exception: {0}",
				    Exception.Message);
		    }

		    return s;
	    }
	}
}
