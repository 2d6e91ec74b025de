/*
 * Serializable request carrying a login, an event id, a version id and a folder string, plus a
 * response type that adds nothing to WSDDRespBase.
 */
using System;
namespace WebSpis.Data
{
	[Serializable]
	public class WSDDNezmenilReq
	{
		public string Login { get; set; }

		public int UdalostDAId { get; set; }

		public int VerzeId { get; set; }

		public string LokSlozka { get; set; }

		public WSDDNezmenilReq()
		{
		}

		/// <summary>
		/// VerzeId is not a parameter here, so it stays 0 unless set later.
		/// </summary>
		public WSDDNezmenilReq(string login, int udDaId, string lokSlozka)
		{
			Login = login;
			UdalostDAId = udDaId;
			LokSlozka = lokSlozka;
		}
	}
	[Serializable]
	public class WSDDNezmenilResp : WSDDRespBase
	{
		public WSDDNezmenilResp()
		{
		}
	}
}
