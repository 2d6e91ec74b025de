/*
 * Serializable request holding a login and an event id, paired with a response that adds nothing
 * to WSDDRespBase.
 */
using System;
namespace WebSpis.Data
{
	[Serializable]
	public class WSDDOtevrenoReq
	{
		public string Login { get; set; }

		public int UdalostDAId { get; set; }

		public WSDDOtevrenoReq()
		{
		}

		public WSDDOtevrenoReq(string login, int udDaId)
		{
			Login = login;
			UdalostDAId = udDaId;
		}
	}
	[Serializable]
	public class WSDDOtevrenoResp : WSDDRespBase
	{
		public WSDDOtevrenoResp()
		{
		}
	}
}
