/*
 * Serializable request carrying a login, an event id, a document byte array and a folder string,
 * with a response that adds nothing to WSDDRespBase.
 */
using System;
namespace WebSpis.Data
{
	[Serializable]
	public class WSDDPodepsanoReq
	{
		public string Login { get; set; }

		public int UdalostDAId { get; set; }

		public byte[] Dokument { get; set; }

		public string LokSlozka { get; set; }

		public WSDDPodepsanoReq()
		{
		}

		/// <summary>
		/// The array reference is stored, not copied, so later changes to the caller's array show
		/// through Dokument.
		/// </summary>
		public WSDDPodepsanoReq(string login, int udDaId, byte[] document, string lokSlozka)
		{
			Login = login;
			UdalostDAId = udDaId;
			Dokument = document;
			LokSlozka = lokSlozka;
		}
	}
	[Serializable]
	public class WSDDPodepsanoResp : WSDDRespBase
	{
		public WSDDPodepsanoResp()
		{
		}
	}
}
