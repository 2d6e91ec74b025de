/*
 * Parameter objects, one per client-side function, that carry server URLs, login data, document
 * identifiers and flags. Each class has a constructor that assigns every argument to the matching
 * property without checking it, so nulls and zeros are stored as given. Each also has a
 * parameterless constructor marked Obsolete, which leaves it for deserializers that set the
 * properties afterwards. Most classes are flat; the bulk signing one builds a nested list from a
 * dictionary.
 */
using System;
using System.Collections.Generic;
namespace WebSpis.Data
{
	public class WSDDFnExtSlozkaDokParams
	{
		public string BaseUrl { get; set; }
		public string Login { get; set; }
		public string PwdHash { get; set; }
		public string CertThumbprint { get; set; }
		public bool NastavitOtevrit { get; set; }
		public int IdKli { get; set; }
		public string Slozka { get; set; }
		/// <summary>
		/// Seven arguments map one-to-one onto the seven properties, in declaration order.
		/// </summary>
		public WSDDFnExtSlozkaDokParams(string baseUrl, string login, string pwdHash, string certThumbprint, bool nastavitOtevrit, int idKli, string slozka)
		{
			BaseUrl = baseUrl;
			Login = login;
			PwdHash = pwdHash;
			CertThumbprint = certThumbprint;
			NastavitOtevrit = nastavitOtevrit;
			IdKli = idKli;
			Slozka = slozka;
		}
		[Obsolete("Jen pro deserializaci")]
		public WSDDFnExtSlozkaDokParams()
		{
		}
	}
	public class WSDDFnMapWebDAVParams
	{
		public string Url { get; set; }
		public string Pismeno { get; set; }
		public WSDDFnMapWebDAVParams(string url, string pismeno)
		{
			Url = url;
			Pismeno = pismeno;
		}
		[Obsolete("Jen pro deserializaci")]
		public WSDDFnMapWebDAVParams()
		{
		}
	}
	public class WSDDFnOtevriParams
	{
		public string Url { get; set; }
		public string Login { get; set; }
		public int UdDaId { get; set; }
		public string DocNamePrip { get; set; }
		public bool PosledniVerze { get; set; }
		public bool ChceHodnoty { get; set; }
		public WSDDFnOtevriParams(string url, string login, int udDaId, string docNamePrip, bool posledniVerze, bool chceHodnoty)
		{
			Url = url;
			Login = login;
			UdDaId = udDaId;
			DocNamePrip = docNamePrip;
			PosledniVerze = posledniVerze;
			ChceHodnoty = chceHodnoty;
		}
		[Obsolete("Jen pro deserializaci")]
		public WSDDFnOtevriParams()
		{
		}
	}
	public class WSDDFnFaPodepisHromParams
	{
		/// <summary>
		/// One list entry pairs a numeric id with the string it was keyed to in the source
		/// dictionary.
		/// </summary>
		public class JednaFa
		{
			public int Id { get; set; }
			public string CFa { get; set; }
		}
		public string Url { get; set; }
		public string Login { get; set; }
		public int Misto { get; set; }
		public List<JednaFa> Seznam { get; set; }
		/// <summary>
		/// Chaining to this() runs the parameterless constructor first, so Seznam already exists
		/// before the loop adds to it. Without the chain, Add would throw on a null list.
		/// </summary>
		public WSDDFnFaPodepisHromParams(string url, string login, IDictionary<int, string> idACisla, int misto)
			: this()
		{
			Url = url;
			Login = login;
			// Each dictionary pair becomes one JednaFa, in the dictionary's enumeration order.
			// Keys cannot repeat, so Seznam holds no duplicate ids; for {5:"A", 7:"B"} it gets two
			// entries. A null idACisla throws here, after Url and Login are already set.
			foreach (KeyValuePair<int, string> item in idACisla)
			{
				Seznam.Add(new JednaFa
				{
					Id = item.Key,
					CFa = item.Value
				});
			}
			Misto = misto;
		}
		[Obsolete("Jen pro deserializaci")]
		public WSDDFnFaPodepisHromParams()
		{
			// Creating the list here means Seznam is non-null after either constructor, even
			// before a deserializer fills it.
			Seznam = new List<JednaFa>();
		}
	}
	public class WSDDFnPdfPodepisParams
	{
		public string Url { get; set; }
		public string BaseUrl { get; set; }
		public string Login { get; set; }
		public string PwdHash { get; set; }
		public string CertThumbprint { get; set; }
		public int UdDaId { get; set; }
		public int IdDoc { get; set; }
		public string DocNamePrip { get; set; }
		public bool PosledniVerze { get; set; }
		public int Misto { get; set; }
		/// <summary>
		/// No constructor argument sets this flag, so it stays false unless a caller or
		/// deserializer assigns it.
		/// </summary>
		public bool JenPrevestNePodepsat { get; set; }
		public WSDDFnPdfPodepisParams(string url, string baseUrl, string login, string pwdHash, string certThumbprint, int udDaId, int idDoc, string docNamePrip, bool posledniVerze, int misto)
		{
			Url = url;
			BaseUrl = baseUrl;
			Login = login;
			PwdHash = pwdHash;
			CertThumbprint = certThumbprint;
			UdDaId = udDaId;
			IdDoc = idDoc;
			DocNamePrip = docNamePrip;
			PosledniVerze = posledniVerze;
			Misto = misto;
		}
		[Obsolete("Jen pro deserializaci")]
		public WSDDFnPdfPodepisParams()
		{
		}
	}
	public class WSDDFnPoleSablonParams
	{
		public string Url { get; set; }
		public string Login { get; set; }
		public WSDDFnPoleSablonParams(string url, string login)
		{
			Url = url;
			Login = login;
		}
		[Obsolete("Jen pro deserializaci.")]
		public WSDDFnPoleSablonParams()
		{
		}
	}
	public class WSDDFnSablonaParams
	{
		public string Url { get; set; }
		public string Login { get; set; }
		public int UdDaId { get; set; }
		public string DocNamePrip { get; set; }
		public bool PosledniVerze { get; set; }
		public WSDDFnSablonaParams(string url, string login, int udDaId, string docNamePrip, bool posledniVerze)
		{
			Url = url;
			Login = login;
			UdDaId = udDaId;
			DocNamePrip = docNamePrip;
			PosledniVerze = posledniVerze;
		}
		[Obsolete("Jen pro deserializaci.")]
		public WSDDFnSablonaParams()
		{
		}
	}
	public class WSDDFnCekejParams
	{
		public string BaseUrl { get; set; }
		public string Login { get; set; }
		public string PwdHash { get; set; }
		public string CertThumbprint { get; set; }
		public int IdVer { get; set; }
		public string DocBasePath { get; set; }
		public string DocPath { get; set; }
		public string DocInitHash { get; set; }
		/// <summary>
		/// Eight arguments are copied unchanged; DocInitHash is stored as an opaque string with no
		/// format check.
		/// </summary>
		public WSDDFnCekejParams(string baseUrl, string login, string pwdHash, string certThumbprint, int idVer, string docBasePath, string docPath, string docInitHash)
		{
			BaseUrl = baseUrl;
			Login = login;
			PwdHash = pwdHash;
			CertThumbprint = certThumbprint;
			IdVer = idVer;
			DocBasePath = docBasePath;
			DocPath = docPath;
			DocInitHash = docInitHash;
		}
		[Obsolete("Jen pro deserializaci.")]
		public WSDDFnCekejParams()
		{
		}
	}
	public class WSDDFnZobrazParams
	{
		public string Url { get; set; }
		public string Login { get; set; }
		public int UdDaId { get; set; }
		public string DocNamePrip { get; set; }
		public WSDDFnZobrazParams(string url, string login, int udDaId, string docNamePrip)
		{
			Url = url;
			Login = login;
			UdDaId = udDaId;
			DocNamePrip = docNamePrip;
		}
		[Obsolete("Jen pro deserializaci.")]
		public WSDDFnZobrazParams()
		{
		}
	}
}
