/*
 * Defines the serializable request and response types for a document service: hash lookup,
 * template download and return, notices that a document was downloaded, returned or closed,
 * invoice return, a multi-step file upload and user info. Every response type derives from
 * WSDDRespBase, and most request types carry Login plus an id of the item concerned. Each type has
 * a public parameterless constructor so serializers can create it; the other constructors only
 * fill properties. The upload types are linked by data: IdUpload ties a file's content to its
 * entry in the list, and CopyMoveIssue arrays in KReseni and JizVyreseno pass between requests and
 * responses.
 */
using System;
using System.Xml.Serialization;
using WebSpis.Data;

namespace WebSpis.Data {
    #region [WSDD] /WSDirectDocStore

    #region [Hash] WSDDVratHashResp : WSDDRespBase

    /// <summary>
    /// CasZmeny and JmenoUzivZmeny describe the last change next to the hash; an unset CasZmeny
    /// stays DateTime.MinValue.
    /// </summary>
    [Serializable]
    public class WSDDVratHashResp : WSDDRespBase {
        public String Hash { get; set; }
        public DateTime CasZmeny { get; set; }
        public String JmenoUzivZmeny { get; set; }
    }

    [Serializable]
    public class WSDDVratHashReq {
        public String Login { get; set; }
        public Int32 UdalostDAId { get; set; }

        public WSDDVratHashReq() { }

        /// <summary>
        /// Shortcut constructor; it sets the same two properties that a serializer would fill one
        /// by one.
        /// </summary>
        public WSDDVratHashReq(String login, Int32 udDaid) {
            Login = login;
            UdalostDAId = udDaid;
        }
    }

    #endregion [Hash] WSDDVratHashResp : WSDDRespBase

    #region [StazeniSab_2] WSDDStazeniSab_2_Resp: WSDDRespBase

    [Serializable]
    public class WSDDStazeniSab_2_Req {
        public String Login { get; set; }
        public Int32 UdalostDAId { get; set; }
        /// <summary>
        /// Flag sent with the request alongside the login and id; it is carried as is.
        /// </summary>
        public Boolean MaDirectDocStore { get; set; }

        public WSDDStazeniSab_2_Req() { }

        public WSDDStazeniSab_2_Req(String login, Int32 udDaId, Boolean maDirectDocStore) {
            Login = login;
            UdalostDAId = udDaId;
            MaDirectDocStore = maDirectDocStore;
        }
    }

    [Serializable]
    public class WSDDStazeniSab_2_Resp : WSDDRespBase {
        public Int32 VerzeId { get; set; }
        public byte[] Dokument { get; set; }
        public Int32 IdDocStore { get; set; }
        public String Nazev { get; set; }
        public String Pripona { get; set; }
        public DateTime CasZmeny { get; set; }
        public WSDDStazeniSab_2_Resp() { }

        /// <summary>
        /// Parameter order differs from property order: name and extension come third and fourth,
        /// the doc store id fifth. For example, (5, bytes, "smlouva", "docx", 12, t) gives VerzeId
        /// 5 and IdDocStore 12.
        /// </summary>
        public WSDDStazeniSab_2_Resp(Int32 idVer, byte[] doc, String nazev, String prip, Int32 idDocStore, DateTime casZmeny)
            : this() {
            VerzeId = idVer;
            Dokument = doc;
            IdDocStore = idDocStore;
            Nazev = nazev;
            Pripona = prip;
            CasZmeny = casZmeny;
        }
    }

    #endregion [VratSab_2] WSDDVraceniSabReq & WSDDVraceniSabResp : WSDDRespBase

    #region [Stazeno] WSDDStazenoReq & WSDDStazenoResp : WSDDRespBase

    [Serializable]
    public class WSDDStazenoReq {
        public String Login { get; set; }
        public Int32 UdalostDAId { get; set; }
        public String LokSlozka { get; set; }

        public WSDDStazenoReq() { }

        public WSDDStazenoReq(String login, Int32 udDaId, String lokSlozka) {
            Login = login;
            UdalostDAId = udDaId;
            LokSlozka = lokSlozka;
        }
    }

    /// <summary>
    /// Adds no members; its content is whatever WSDDRespBase defines.
    /// </summary>
    [Serializable]
    public class WSDDStazenoResp : WSDDRespBase { }

    #endregion [Stazeno] WSDDStazenoReq & WSDDStazenoResp : WSDDRespBase

    #region [VraceniSab_2] WSDDVraceniSabReq & WSDDVraceniSabResp : WSDDRespBase

    [Serializable]
    public class WSDDVraceniSabReq {
        public String Login { get; set; }
        /// <summary>
        /// Identified by Id rather than UdalostDAId, unlike the other template requests.
        /// </summary>
        public Int32 Id { get; set; }
        public byte[] Dokument { get; set; }
        public Boolean MaDirectDocStore { get; set; }

        public WSDDVraceniSabReq() { }

        public WSDDVraceniSabReq(String login, Int32 id, byte[] dokument, Boolean maDirectDocStore) {
            Login = login;
            Id = id;
            Dokument = dokument;
            MaDirectDocStore = maDirectDocStore;
        }
    }

    [Serializable]
    public class WSDDVraceniSabResp : WSDDRespBase { }

    #endregion [VratSab_2] WSDDVraceniSabReq & WSDDVraceniSabResp : WSDDRespBase

    #region [Vraceni] WSDDVraceniReq & WSDDVraceniResp : WSDDRespBase

    [Serializable]
    public class WSDDVraceniReq {
        public String Login { get; set; }
        public Int32 UdalostDAId { get; set; }
        public byte[] Dokument { get; set; }
        public String DocHash { get; set; }
        public String LokSlozka { get; set; }
        public Boolean MaDirectDocStore { get; set; }
        public DateTime CasZmeny { get; set; }

        public WSDDVraceniReq() {
            // Any instance built through this constructor starts with the local current time, so a
            // value that is never set later keeps the moment of construction.
            CasZmeny = DateTime.Now;
        }

        [Obsolete("Použij s vlastností maDirectDocStore")]
        public WSDDVraceniReq(String login, Int32 udDaId, byte[] document, String lokSlozka) : this(login, udDaId, document, "", lokSlozka, false, DateTime.Now) { }

        public WSDDVraceniReq(String login, Int32 udDaId, byte[] document, String docHash, String lokSlozka, Boolean maDirectDocStore, DateTime casZmeny)
            : this() {
            Login = login;
            UdalostDAId = udDaId;
            Dokument = document;
            LokSlozka = lokSlozka;
            MaDirectDocStore = maDirectDocStore;
            DocHash = docHash;
            CasZmeny = casZmeny;
        }
    }

    [Serializable]
    public class WSDDVraceniResp : WSDDRespBase { }

    #endregion [Vraceni] WSDDVraceniReq & WSDDVraceniResp : WSDDRespBase

    #region [Vraceno] WSDDVracenoReq & WSDDVracenoResp : WSDDRespBase

    [Serializable]
    public class WSDDVracenoReq {
        public String Login { get; set; }
        public Int32 UdalostDAId { get; set; }
        public String LokSlozka { get; set; }

        public WSDDVracenoReq() { }

        public WSDDVracenoReq(String login, Int32 udDaId, String lokSlozka) {
            Login = login;
            UdalostDAId = udDaId;
            LokSlozka = lokSlozka;
        }
    }

    [Serializable]
    public class WSDDVracenoResp : WSDDRespBase { }

    #endregion [Vraceno] WSDDVracenoReq & WSDDVracenoResp : WSDDRespBase

    #region [Zavreno] WSDDZavrenoReq & WSDDZavrenoResp : WSDDRespBase

    [Serializable]
    public class WSDDZavrenoReq {
        public String Login { get; set; }
        public Int32 UdalostDAId { get; set; }
        public String LokSlozka { get; set; } //aby se smazala ta správná složka dokumentu s temp
        /// <summary>
        /// Zmenil and ChceVratit are independent flags; any combination, including both false, can
        /// be sent.
        /// </summary>
        public Boolean Zmenil { get; set; }
        public Boolean ChceVratit { get; set; }

        public WSDDZavrenoReq() { }

        public WSDDZavrenoReq(String login, Int32 udDaid, String lokSlozka, Boolean zmenil, Boolean chceVratit) {
            Login = login;
            UdalostDAId = udDaid;
            LokSlozka = lokSlozka;
            Zmenil = zmenil;
            ChceVratit = chceVratit;
        }
    }

    [Serializable]
    public class WSDDZavrenoResp : WSDDRespBase { }

    #endregion [Zavreno] WSDDZavrenoReq & WSDDZavrenoResp : WSDDRespBase

    #region [A4ppSablony] WSDDStazeniSab_2_Resp: WSDDRespBase

    /// <summary>
    /// Tree of template marks: Pole is a leaf with a Klic, Skupina a named node whose children sit
    /// in Znacky. Both factories leave Znacky null, and Skupina also leaves Klic null, so children
    /// must be assigned after creation.
    /// </summary>
    [Serializable]
    public class ZnackaSablony {
        public Typy Typ { get; set; }
        public String Klic { get; set; }
        public String Nazev { get; set; }
        public ZnackaSablony[] Znacky { get; set; }

        public enum Typy {
            Pole, Skupina
        }

        public static ZnackaSablony Pole(String klic, String nazev) {
            return new ZnackaSablony { Typ = Typy.Pole, Klic = klic, Nazev = nazev };
        }

        public static ZnackaSablony Skupina(String nazev) {
            return new ZnackaSablony { Typ = Typy.Skupina, Nazev = nazev };
        }
    }

    #endregion [A4ppSablony] WSDDStazeniSab_2_Resp: WSDDRespBase

    #region [FA] WSDDVraceniFaReq & WSDDVraceniFaResp : WSDDRespBase

    /// <summary>
    /// Carries an invoice id with three separate byte arrays, two PDFs and one XML, any of which
    /// may be null when not set.
    /// </summary>
    [Serializable]
    public class WSDDVraceniFaReq {
        public String Login { get; set; }
        public int IdFaktury { get; set; }
        public byte[] PdfCz { get; set; }
        public byte[] PdfJaz { get; set; }
        public byte[] XmlIsdoc { get; set; }
        public Boolean MaDirectDocStore { get; set; }


        public WSDDVraceniFaReq() { }

        public WSDDVraceniFaReq(string login, Int32 idFa, byte[] pdfCz, byte[] pdfJaz, byte[] xmlIsdoc, Boolean maDirectDocStore) {
            Login = login;
            IdFaktury = idFa;
            PdfCz = pdfCz;
            PdfJaz = pdfJaz;
            XmlIsdoc = xmlIsdoc;
            MaDirectDocStore = maDirectDocStore;
        }
    }

    [Serializable]
    public class WSDDVraceniFaResp : WSDDRespBase { }

    #endregion [FA] WSDDVraceniFaReq & WSDDVraceniFaResp : WSDDRespBase
    #region [UploadF] WsddUfSeznamReq & WsddUfSeznamResp : WSDDRespBase
    /// <summary>
    /// Upload listing: Slozky and Soubory each carry IdUpload, the id that WsddUfJedenReq later
    /// uses to send content. A Soubor names its folder with a string, not with a Slozka object;
    /// Size is Int64, so files above 2 GB fit.
    /// </summary>
    [Serializable]
    public class WsddUfSeznamReq {
        [Serializable]
        public class Slozka {
            public Int32 IdUpload { get; set; }
            public String Nazev { get; set; }
        }
        [Serializable]
        public class Soubor {
            public Int32 IdUpload { get; set; }
            public String Slozka { get; set; }
            public String NazevPrip { get; set; }
            public Int64 Size { get; set; }
        }

        public Slozka[] Slozky { get; set; }
        public Soubor[] Soubory { get; set; }

        public String Login { get; set; }
        public D2.Doc.FldrInfo Tgt { get; set; }

        public WsddUfSeznamReq() { }
    }

    /// <summary>
    /// Returns the folder and file lists together with issues still open (KReseni) and issues
    /// already resolved (JizVyreseno).
    /// </summary>
    [Serializable]
    public class WsddUfSeznamResp : WSDDRespBase {
        public WsddUfSeznamReq.Slozka[] Slozky { get; set; }
        public WsddUfSeznamReq.Soubor[] Soubory { get; set; }
        public D2.Doc.CopyMoveIssue[] KReseni { get; set; }
        public D2.Doc.CopyMoveIssue[] JizVyreseno { get; set; }

        public WsddUfSeznamResp() { }
    }
    #endregion [UploadF] WsddUfSeznamReq & WsddUfSeznamResp : WSDDRespBase
    #region [UploadF] WsddUfDalsiKontrolaReq & WsddUfDalsiKontrolaResp : WSDDRespBase
    /// <summary>
    /// Sends both issue arrays back with the target folder; the response returns the two arrays.
    /// </summary>
    [Serializable]
    public class WsddUfDalsiKontrolaReq {
        public String Login { get; set; }
        public D2.Doc.FldrInfo Tgt { get; set; }
        public D2.Doc.CopyMoveIssue[] KReseni { get; set; }
        public D2.Doc.CopyMoveIssue[] JizVyreseno { get; set; }

        public WsddUfDalsiKontrolaReq() { }
    }

    [Serializable]
    public class WsddUfDalsiKontrolaResp : WSDDRespBase {
        public D2.Doc.CopyMoveIssue[] KReseni { get; set; }
        public D2.Doc.CopyMoveIssue[] JizVyreseno { get; set; }

        public WsddUfDalsiKontrolaResp() { }
    }
    #endregion [UploadF] WsddUfDalsiKontrolaReq & WsddUfDalsiKontrolaResp : WSDDRespBase
    #region [UploadF] WsddUfJedenReq & WsddUfJedenResp : WSDDRespBase
    /// <summary>
    /// Sends the content of one file by IdUpload, together with the target folder and the issues
    /// already resolved.
    /// </summary>
    [Serializable]
    public class WsddUfJedenReq {
        public String Login { get; set; }
        public Int32 IdUpload { get; set; }
        public byte[] Obsah { get; set; }

        public D2.Doc.FldrInfo Tgt { get; set; }
        public D2.Doc.CopyMoveIssue[] JizVyreseno { get; set; }

        public WsddUfJedenReq() { }
    }

    [Serializable]
    public class WsddUfJedenResp : WSDDRespBase {
        public WsddUfJedenResp() { }
    }
    #endregion [UploadF] WsddUfJedenReq & WsddUfJedenResp : WSDDRespBase
    #region [UploadF] WsddUfKonecReq & WsddUfKonecResp : WSDDRespBase
    /// <summary>
    /// Carries only the login; the response adds nothing to WSDDRespBase.
    /// </summary>
    [Serializable]
    public class WsddUfKonecReq {
        public String Login { get; set; }

        public WsddUfKonecReq() { }
    }

    [Serializable]
    public class WsddUfKonecResp : WSDDRespBase {
        public WsddUfKonecResp() { }
    }
    #endregion[UploadF] WsddUfKonecReq & WsddUfKonecResp : WSDDRespBase
    #region [Uinfo] WsddUInfoReq & WsddUInfoResp : WSDDRespBase
    [Serializable]
    public class WsddUInfoReq {
        public String Login { get; set; }

        public WsddUInfoReq() { }
    }

    /// <summary>
    /// PwdHash and CertThumbprint are plain strings passed as received.
    /// </summary>
    [Serializable]
    public class WsddUInfoResp : WSDDRespBase {
        public String PwdHash { get; set; }
        public String CertThumbprint { get; set; }

        public WsddUInfoResp() { }
    }
    #endregion [Uinfo] WsddUInfoReq & WsddUInfoResp : WSDDRespBase
    #endregion [WSDD] /WSDirectDocStore
}
