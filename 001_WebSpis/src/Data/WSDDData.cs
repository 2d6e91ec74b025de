using System;
using System.Collections.Generic;
using System.Linq;

namespace WebSpis.Data {
/// <summary>
	/// Definice datové struktury pro stažení dokumentu DA
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniReq {
		
		/// <summary>
		/// Login pro přístup k ws
		/// </summary>
		public string Login { get; set; }
		
		/// <summary>
		/// ID dokumentu DA, odkud se má stáhnout konkrétní verze
		/// </summary>
		public int UdalostDAId { get; set; }
		
		/// <summary>
		/// Příznak, zda se mají vracet i ostatní hodnoty dokumentu
		/// </summary>
		public bool ChceHodnoty { get; set; }
		
		/// <summary>
		/// Příznak, zda uživatel, v jehož kontextu se operace provádí, má oprávnění pro DirectDocStore
		/// </summary>
		public bool MaDirectDocStore { get; set; }
		
		/// <summary>
		/// Konstruktor pro serializaci
		/// </summary>
		public WSDDStazeniReq() { }

		/// <summary>
		/// The two bool arguments come as maDirectDocStore first and chceHodnoty second. Swapping
		/// them compiles silently and changes the request.
		/// </summary>
		public WSDDStazeniReq(string login, int udDaId, bool maDirectDocStore, bool chceHodnoty) {
			this.Login = login;
			this.UdalostDAId = udDaId;
			this.MaDirectDocStore = maDirectDocStore;
			this.ChceHodnoty = chceHodnoty;
		}
	}
	
	/// <summary>
	/// Definice datové struktury pro vrácení aktuální verze zadaného dokumentu
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniResp: WSDDRespBase
	{		
		/// <summary>
		/// Konstruktor pro deserializaci
		/// </summary>
		public WSDDStazeniResp() { }
		
		/// <summary>
		/// Hodnoty and Nadslozky are not set here and stay null until the caller assigns them.
		/// IdDocStore is passed as 0 when the document did not come from DocStore.
		/// </summary>
		public WSDDStazeniResp(int verzeId, byte[] doc, string nazev, string prip, int idDocStore, DateTime casZmeny)
		{
			this.VerzeId = verzeId;
			this.Dokument = doc;
			this.IdDocStore = idDocStore;
			this.Nazev = nazev;
			this.Pripona = prip;
			this.CasZmeny = casZmeny;
		}

		/// <summary>
		/// ID aktuální verze dokumentu
		/// </summary>
		public int VerzeId { get; set; }

		/// <summary>
		/// Obsah dokumentu v poli bytů
		/// </summary>
		public byte[] Dokument { get; set; }

		/// <summary>
		/// ID záznamu v DocStore, pokud byl dokument stahován z DocStore, jinak nastaveno na 0
		/// </summary>
		public int IdDocStore { get; set; }

		/// <summary>
		/// Název dokumentu
		/// </summary>
		public string Nazev { get; set; }

		/// <summary>
		/// Přípona dokumentu
		/// </summary>
		public string Pripona { get; set; }
		
		/// <summary>
		/// Hodnoty dokumentu
		/// </summary>
		public HodnotaDokumentu[] Hodnoty { get; set; }		
		
		/// <summary>
		/// Jména nadřazených složek
		/// </summary>
		public string[] Nadslozky { get; set; }
		
		/// <summary>
		/// Čas poslední editace
		/// </summary>
		public DateTime CasZmeny { get; set; }
	}
	
	/// <summary>
	/// Jedna hodnota dokumentu
	/// </summary>
	[global::System.Serializable]
	public class HodnotaDokumentu {
		
		/// <summary>
		/// Typ hodnoty
		/// </summary>
		public Typy Typ { get; set; }
		
		/// <summary>
		/// Název hodnoty
		/// </summary>
		public string Nazev { get; set; }
		
		/// <summary>
		/// Textová hodnota
		/// </summary>
		public string Text { get; set; }
		
		/// <summary>
		/// Binární hodnota
		/// </summary>
		public byte[] Img { get; set; }
		
		/// <summary>
		/// Seznam hodnot
		/// </summary>
		public HodnotaDokumentu[] Hodnoty { get; set; }
		
		
		/// <summary>
		/// Builds a plain text value. Img and Hodnoty stay null, so readers must not expect an
		/// empty array there.
		/// </summary>
		public static HodnotaDokumentu NovyText(string nazev, string text) {
			var hd = new HodnotaDokumentu();
			hd.Typ = HodnotaDokumentu.Typy.Hodnota;
			hd.Nazev = nazev;
			hd.Text = text;
			return hd;
		}
		
		/// <summary>
		/// Marks an image value. Typ stays Hodnota, so an image is told apart from a text value
		/// only by a non-null Img. The Text field carries the image type string instead of display
		/// text, and Hodnoty stays null.
		/// </summary>
		public static HodnotaDokumentu NovyImg(string nazev, string typ, byte[] img) {
			var hd = new HodnotaDokumentu();
			hd.Typ = HodnotaDokumentu.Typy.Hodnota;
			hd.Nazev = nazev;
			hd.Text = typ;
			hd.Img = img;
			return hd;
		}
		
		/// <summary>
		/// ToArray enumerates the sequence once at creation, so later changes to the source
		/// collection do not reach the group. A null sequence throws ArgumentNullException. An
		/// empty one gives a group with a zero-length array, not null. Text and Img stay null.
		/// </summary>
		public static HodnotaDokumentu NovaSkupina(string nazev, IEnumerable<HodnotaDokumentu> hodnoty) {
			var hd = new HodnotaDokumentu();
			hd.Typ = HodnotaDokumentu.Typy.Skupina;
			hd.Nazev = nazev;
			hd.Hodnoty = hodnoty.ToArray();
			return hd;
		}
		
		
		/// <summary>
		/// Typ hodnoty
		/// </summary>
		public enum Typy {
			/// <summary>
			/// Jedná se o hodnotu s nějakým textem
			/// </summary>
			Hodnota,
			/// <summary>
			/// Jedná se o skupinu více hodnot
			/// </summary>
			Skupina,
		}
	}
	
	/// <summary>
	/// Definice datové struktury pro stažení vystavené faktury
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniFaReq {

		/// <summary>
		/// Login pro přístup k ws
		/// </summary>
		public string Login { get; set; }

		/// <summary>
		/// ID vystavené faktury, odkud se má stáhnout PDF
		/// </summary>
		public int IdFaktury { get; set; }
		
		/// <summary>
		/// Příznak, zda uživatel, v jehož kontextu se operace provádí, má oprávnění pro DirectDocStore
		/// </summary>
		public bool MaDirectDocStore { get; set; }

		/// <summary>
		/// Konstruktor pro serializaci
		/// </summary>
		public WSDDStazeniFaReq() { }

		public WSDDStazeniFaReq(string login, int idFa, bool maDirectDocStore) {
			this.Login = login;
			this.IdFaktury = idFa;
			this.MaDirectDocStore = maDirectDocStore;
		}
	}
	
	/// <summary>
	/// Definice datové struktury pro vrácení PDF zadané faktury
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniFaResp: WSDDRespBase
	{
		/// <summary>
		/// Konstruktor pro deserializaci
		/// </summary>
		public WSDDStazeniFaResp() { }

		/// <summary>
		/// The argument order differs from the property order. Each ID follows the content it
		/// belongs to: idDocStore pairs with pdfCz, idDocStoreJaz with pdfJaz, and idDocStoreIsdoc
		/// with xmlIsdoc. The three byte arrays, and likewise the three int IDs, can be swapped
		/// without a compile error. Any missing content may be null, with its ID set to 0.
		/// </summary>
		public WSDDStazeniFaResp(byte[] pdfCz, byte[] pdfJaz, int idDocStore, int idDocStoreJaz, byte[] xmlIsdoc, int idDocStoreIsdoc) {
			this.PdfCz = pdfCz;
			this.PdfJaz = pdfJaz;
			this.IdDocStore = idDocStore;
			this.IdDocStoreJaz = idDocStoreJaz;
			this.XmlIsdoc = xmlIsdoc;
			this.IdDocStoreIsdoc = idDocStoreIsdoc;
		}

		/// <summary>
		/// Obsah dokumentu PDF v češtině generovaný z XSL dle IS NSP, pokud existuje
		/// </summary>
		public byte[] PdfCz { get; set; }

		/// <summary>
		/// Obsah dokumentu PDF v jazyce země odběratele, pokud existuje
		/// </summary>
		public byte[] PdfJaz { get; set; }

		/// <summary>
		/// Obsah dokumentu XML v formátu ISDOC pro CZ verzi, pokud existuje
		/// </summary>
		public byte[] XmlIsdoc { get; set; }

		/// <summary>
		/// ID záznamu v DocStore, pokud bylo PDF (preferováno CZ) staženo z DocStore, jinak nastaveno na 0
		/// </summary>
		public int IdDocStore { get; set; }

		/// <summary>
		/// ID záznamu v DocStore, pokud bylo přeložené PDF staženo z DocStore, jinak nastaveno na 0
		/// </summary>
		public int IdDocStoreJaz { get; set; }

		/// <summary>
		/// ID záznamu v DocStore, pokud byl ISDOC XML staženo z DocStore, jinak nastaveno na 0
		/// </summary>
		public int IdDocStoreIsdoc { get; set; }
	}
	
	/// <summary>
	/// Definice datové struktury pro stažení seznamu značek šablon
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniPoliSabReq {
		
		/// <summary>
		/// Login pro přístup k ws
		/// </summary>
		public string Login { get; set; }
		
		/// <summary>
		/// Konstruktor pro serializaci
		/// </summary>
		public WSDDStazeniPoliSabReq() { }

		public WSDDStazeniPoliSabReq(string login) {
			this.Login = login;
		}
	}
	
	/// <summary>
	/// Definice datové struktury pro vrácení značek podporovaných šablon
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniPoliSabResp: WSDDRespBase
	{
		/// <summary>
		/// Konstruktor pro deserializaci
		/// </summary>
		public WSDDStazeniPoliSabResp() { }
		
		/// <summary>
		/// The array is stored by reference, so changes the caller makes to it afterwards show in
		/// the response.
		/// </summary>
		public WSDDStazeniPoliSabResp(ZnackaSablony[] znacky)
			: this()
		{
			this.Znacky = znacky;
		}
		
		/// <summary>
		/// Pole všech dostupných značek
		/// </summary>
		public ZnackaSablony[] Znacky { get; set; }
	}
	
	/// <summary>
	/// Definice datové struktury pro stažení dokumentu ze šablony
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniSabReq {
		
		/// <summary>
		/// Login pro přístup k ws
		/// </summary>
		public string Login { get; set; }
		
		/// <summary>
		/// ID generovaného dokumentu DA, odkud se má stáhnout konkrétní verze
		/// </summary>
		public int UdalostDAId { get; set; }
		
		/// <summary>
		/// Příznak, zda uživatel, v jehož kontextu se operace provádí, má oprávnění pro DirectDocStore
		/// </summary>
		public bool MaDirectDocStore { get; set; }
		
		/// <summary>
		/// Konstruktor pro serializaci
		/// </summary>
		public WSDDStazeniSabReq() { }

		/// <summary>
		/// Unlike the plain document request, this one has no flag asking for the document values.
		/// </summary>
		public WSDDStazeniSabReq(string login, int udDaId, bool maDirectDocStore) {
			this.Login = login;
			this.UdalostDAId = udDaId;
			this.MaDirectDocStore = maDirectDocStore;
		}
	}
	
	/// <summary>
	/// Definice datové struktury pro vrácení aktuální verze generovaného dokumentu
	/// </summary>
	[global::System.Serializable]
	public class WSDDStazeniSabResp: WSDDRespBase
	{	
		/// <summary>
		/// Konstruktor pro deserializaci
		/// </summary>
		public WSDDStazeniSabResp() {
		}
		
		/// <summary>
		/// Znacky is not set here and stays null. The template tags must be assigned separately
		/// when the response has to carry them.
		/// </summary>
		public WSDDStazeniSabResp(int idVer, byte[] doc, string nazev, string prip, int idDocStore)
			: this() {
			this.VerzeId = idVer;
			this.Dokument = doc;
			this.IdDocStore = idDocStore;
			this.Nazev = nazev;
			this.Pripona = prip;
		}

		/// <summary>
		/// ID aktuální verze dokumentu
		/// </summary>
		public int VerzeId { get; set; }

		/// <summary>
		/// Obsah dokumentu v poli bytů
		/// </summary>
		public byte[] Dokument { get; set; }

		/// <summary>
		/// ID záznamu v DocStore, pokud byl dokument stahován z DocStore, jinak nastaveno na 0
		/// </summary>
		public int IdDocStore { get; set; }

		/// <summary>
		/// Název dokumentu
		/// </summary>
		public string Nazev { get; set; }

		/// <summary>
		/// Přípona dokumentu
		/// </summary>
		public string Pripona { get; set; }
		
		/// <summary>
		/// Značky v šabloně
		/// </summary>
		public ZnackaSablony[] Znacky { get; set; }
	}
}
