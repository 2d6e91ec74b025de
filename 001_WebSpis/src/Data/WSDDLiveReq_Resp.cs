/*
 * Serializable request and response pair. The request carries a session id, a login, a Version and
 * several version strings; the response has no members.
 */
using System;
namespace WebSpis.Data
{
	[Serializable]
	public class WSDDLiveReq
	{
		public string SessionId { get; set; }
		public string Login { get; set; }
		public Version Verze { get; set; }
		public string DAPath { get; set; }
		public string WordVerze { get; set; }
		public string OutlookVerze { get; set; }

		public WSDDLiveReq()
		{
			// Only this constructor gives defaults: both strings become empty and Verze becomes
			// 0.0.0.0. The two-argument constructor leaves Verze null.
			SessionId = Login = string.Empty;
			Verze = new Version("0.0.0.0");
		}

		public WSDDLiveReq(string sessId, string login)
		{
			SessionId = sessId;
			Login = login;
		}
	}
	[Serializable]
	public class WSDDLiveResp
	{
		public WSDDLiveResp()
		{
		}
	}
}
