/*
 * Builds "wsdd:" link strings, each naming an operation by a short tag after the colon and
 * followed by comma-separated arguments. Most builders first assemble a base address from scheme,
 * host, port and app path. Builders that take a client version compare it with VER_JSVENC_PARAMS.
 * At or above that version, the arguments go into a parameter object written out with
 * ToJsvEncForUrl; below it, they are joined as plain comma-separated text. The serializable
 * request and response classes further down carry EPR group, submission and signing-setting data,
 * and some responses inherit error text from WSDDRespBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceStack;

namespace WebSpis.Data {
  /// <summary>
  /// Holds only static members, so it is never instantiated; each builder returns a string that
  /// starts with "wsdd:" and an operation tag.
  /// </summary>
  public abstract class WSDDBase {
    public static string VratWSDDOdkazAlive(string urlScheme, string urlHost, int urlPort, string appPath, string login, string sid, string pwdEncForUrl, string certThumbprint) {
      //windows - spravne zakodovane poslat s plnym PATH
      var host = string.Format("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var odkaz = "wsdd:l," + host + "," + login + "," + sid + "," + pwdEncForUrl + "," + certThumbprint;
      return odkaz;
    }

    /// <summary>
    /// The address gets "/docstore_{davLogin}_/" appended, so davLogin "abc" yields
    /// ".../app/docstore_abc_/". That address and the drive letter are always sent in encoded form,
    /// with no version check.
    /// </summary>
    public static string VratWSDDOdkazMapWebDAV(string urlScheme, string urlHost, int urlPort, string appPath, string davLogin, string pismeno) {
      var host = string.Format("{0}://{1}:{2}{3}/docstore_{4}_/", urlScheme, urlHost, urlPort, appPath, davLogin);
      var p = new WSDDFnMapWebDAVParams(host, pismeno);
      var odkaz = "wsdd:MAP_WEBDAV," + p.ToJsvEncForUrl();
      return odkaz;
    }

    /// <summary>
    /// Thresholds are compared through Version's component-wise ordering. The major number is
    /// compared first, so "2020.12.15.0" counts as newer than any "3.0.0.x". Of these fields, this
    /// code itself only tests VER_JSVENC_PARAMS; VER_SABLONY and VER_PODP_PDF share the same value.
    /// </summary>
    public static readonly Version VER_PODPISY_FA = new Version("3.0.0.2777");
    public static readonly Version VER_EPR = new Version("3.0.0.2951");
    public static readonly Version VER_SABLONY = new Version("3.0.0.3993");
    public static readonly Version VER_PODP_PDF = new Version("3.0.0.3993");
    public static readonly Version VER_HODNOTY_DOK = new Version("3.0.0.4006");
    public static readonly Version VER_UPLOAD_FLDR = new Version("3.0.0.5285");
    public static readonly Version VER_JSVENC_PARAMS = new Version("3.0.0.6942");
    public static readonly Version VER_UPLOAD_FLDR_LIMIT = new Version("3.0.0.7393");
    public static readonly Version VER_COMP_DOC = new Version("2020.12.15.0"); // 2020.12.15.0 
    public static readonly Version VER_MERGE_DOC = new Version("2021.1.11.9");    // 2021.1.11.9    
    public static readonly Version VER_MAP_WEBDAV = new Version("2021.3.16.0");    // 2021.3.16.0
    public static readonly Version VER_POLE_SABLON_DOC = new Version("2021.3.25.0");    // 2021.3.25.0
    public static readonly Version VER_PRINT_ALL_PRIL_DZ = new Version("2021.8.31.0");    // 2021.8.31.0
    public static readonly Version VER_EXT_SLOZKA = new Version("2021.9.29.0");    // 2021.9.29.0
    public static readonly Version VER_PODPISY_FA_HROM = new Version("2021.11.24.0");

    public static readonly Version VER_DOCX2PDF = new Version("2021.12.9.0");
    public static readonly Version VER_LINK_EMAILEM = new Version("2022.3.9.0");
    public static readonly Version VER_KONVERZE = new Version("2022.10.21.0");

    /// <summary>
    /// Commas in the name and the extension are replaced by spaces before they are joined, so the
    /// file name cannot split the legacy comma-separated form. For example, dokNazev "a,b" with
    /// dokPrip "docx" becomes "a b.docx".
    /// </summary>
    public static string VratWSDDOdkazOtevrit(Version wsddVer, string urlScheme, string urlHost, int urlPort, string appPath, string login, int udDaId, string dokNazev, string dokPrip, bool poslVerze, bool chceHodnoty) {
      //windows - spravne zakodovane poslat s plnym PATH
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var dokFileName = StringExt.Fmt("{0}.{1}", dokNazev.Replace(',',' '), dokPrip.Replace(',', ' '));

      string odkaz;
      // For example, wsddVer 2021.1.1.0 passes this test and 3.0.0.6000 does not. The encoded
      // branch gives the parameter object host + "/Kom/WSDD", while the legacy branch writes only
      // the bare host.
      if (wsddVer >= VER_JSVENC_PARAMS) {
        var p = new WSDDFnOtevriParams(host + "/Kom/WSDD", login, udDaId, dokFileName, poslVerze, chceHodnoty);
        odkaz = "wsdd:o," + p.ToJsvEncForUrl();
      }
      else
        odkaz = StringExt.Fmt("wsdd:o,{0},{1},{2},{3},{4},{5}", host, login, udDaId, dokFileName, poslVerze, chceHodnoty);
      return odkaz;      
    }

    /// <summary>
    /// Follows the same two-branch pattern as VratWSDDOdkazOtevrit under the tag "z", without the
    /// version-sending and values flags.
    /// </summary>
    public static string VratWSDDOdkazZobrazit(Version wsddVer, string urlScheme, string urlHost, int urlPort, string appPath, string login, int udDaId, string dokNazev, string dokPrip) {
      //windows - spravne zakodovane poslat s plnym PATH
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var dokFileName = StringExt.Fmt("{0}.{1}", dokNazev.Replace(',', ' '), dokPrip.Replace(',', ' '));

      string odkaz;
      if (wsddVer >= VER_JSVENC_PARAMS) {
        var p = new WSDDFnZobrazParams(host + "/Kom/WSDD", login, udDaId, dokFileName);
        odkaz = "wsdd:z," + p.ToJsvEncForUrl();
      }
      else
        odkaz = StringExt.Fmt("wsdd:z,{0},{1},{2},{3}", host, login, udDaId, dokFileName);
      return odkaz;
    }

    /// <summary>
    /// Ignores every parameter and always returns the constant "wsdd:ss".
    /// </summary>
    public static string VratWSDDOdkazNastPodpis(string urlScheme, string urlHost, int urlPort, string appPath) {      
      var odkaz = "wsdd:ss";
      return odkaz;
    }

    /// <summary>
    /// Has no version branch and always uses the comma form. Unlike the open and view builders, cFa
    /// is written without replacing commas.
    /// </summary>
    public static string VratWSDDOdkazPodepsat(string urlScheme, string urlHost, int urlPort, string appPath, string login, int idFa, string cFa, int misto) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var odkaz = StringExt.Fmt("wsdd:s,{0},{1},{2},{3},{4}", host, login, idFa, cFa, misto);      
      return odkaz;
    }

    /// <summary>
    /// The whole id-to-number dictionary goes into one encoded parameter object, so the number of
    /// invoices does not change how many comma fields appear.
    /// </summary>
    public static string VratWSDDOdkazPodepsatHrom(string urlScheme, string urlHost, int urlPort, string appPath, string login, IDictionary<int, string> idACfa, int misto) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var p = new WSDDFnFaPodepisHromParams(host + "/Kom/WSDD", login, idACfa, misto);
      var odkaz = "wsdd:shrom," + p.ToJsvEncForUrl();
      return odkaz;
    }

    /// <summary>
    /// The file name here keeps any commas. The encoded branch carries the address twice (with and
    /// without "/Kom/WSDD") plus pwdHash, certThumbprint and idVerze; the legacy branch carries
    /// none of those three.
    /// </summary>
    public static string VratWSDDOdkazPodepsatPDF(Version wsddVer, string urlScheme, string urlHost, int urlPort, string appPath, string login, string pwdHash, string certThumbprint, int udDaId, int idVerze, string dokNazev, string dokPrip, bool poslVerze, int misto) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var dokFileName = StringExt.Fmt("{0}.{1}", dokNazev, dokPrip);

      string odkaz;
      if (wsddVer >= VER_JSVENC_PARAMS) {
        var p = new WSDDFnPdfPodepisParams(host + "/Kom/WSDD", host, login, pwdHash, certThumbprint, udDaId, idVerze, dokFileName, poslVerze, misto);
        //s příznakem PODEPSAT (nikoliv nyní pouze pro PŘEVÉST DO PDF)
        p.JenPrevestNePodepsat = false;
        // The flag must already be set at this point, because the encoded text reflects the
        // object's state at the moment of the call.
        odkaz = "wsdd:spdf," + p.ToJsvEncForUrl();
      }
      else
        odkaz = StringExt.Fmt("wsdd:spdf,{0},{1},{2},{3},{4},{5}", host, login, udDaId, dokFileName, poslVerze, misto);
      return odkaz;
    }

    /// <summary>
    /// Identical to VratWSDDOdkazPodepsatPDF apart from the flag value and uses the same "spdf"
    /// tag. In the legacy branch both builders therefore produce the same text; only the encoded
    /// form carries the difference.
    /// </summary>
    public static string VratWSDDOdkazPrevestDoPdf(Version wsddVer, string urlScheme, string urlHost, int urlPort, string appPath, string login, string pwdHash, string certThumbprint, int udDaId, int idVerze, string dokNazev, string dokPrip, bool poslVerze, int misto) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var dokFileName = StringExt.Fmt("{0}.{1}", dokNazev, dokPrip);

      string odkaz;
      if (wsddVer >= VER_JSVENC_PARAMS) {
        var p = new WSDDFnPdfPodepisParams(host + "/Kom/WSDD", host, login, pwdHash, certThumbprint, udDaId, idVerze, dokFileName, poslVerze, misto);
        //s příznakem PŘEVÉST (nikoliv PODEPSAT)
        p.JenPrevestNePodepsat = true;
        odkaz = "wsdd:spdf," + p.ToJsvEncForUrl();
      }
      else
        odkaz = StringExt.Fmt("wsdd:spdf,{0},{1},{2},{3},{4},{5}", host, login, udDaId, dokFileName, poslVerze, misto);
      return odkaz;
    }

    /// <summary>
    /// Comma-joins the address, login and certificate under the tag "eprss".
    /// </summary>
    public static string VratWSDDOdkazEprNastPodpis(string urlScheme, string urlHost, int urlPort, string appPath, string login, string cert) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var odkaz = StringExt.Fmt("wsdd:eprss,{0},{1},{2}", host, login, cert);
      return odkaz;
    }
    /// <summary>
    /// Like VratWSDDOdkazEprNastPodpis, but puts the group id between the login and the
    /// certificate, under the tag "eprs".
    /// </summary>
    public static string VratWSDDOdkazEprPodepsat(string urlScheme, string urlHost, int urlPort, string appPath, string login, int idSkup, string cert) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var odkaz = StringExt.Fmt("wsdd:eprs,{0},{1},{2},{3}", host, login, idSkup, cert);
      return odkaz;
    }

    /// <summary>
    /// Follows the same version-dependent pattern as the document-open builder under the tag "sab";
    /// the template file name keeps any commas.
    /// </summary>
    public static string VratWSDDOdkazOtevritSablonu(Version wsddVer, string urlScheme, string urlHost, int urlPort, string appPath, string login, int udDaId, string dokNazev, string dokPrip, bool poslVerze) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var sabFileName = StringExt.Fmt("{0}.{1}", dokNazev, dokPrip);

      string odkaz;
      if (wsddVer >= VER_JSVENC_PARAMS) {
        var p = new WSDDFnSablonaParams(host + "/Kom/WSDD", login, udDaId, sabFileName, poslVerze);
        odkaz = "wsdd:sab," + p.ToJsvEncForUrl();
      }
      else
        odkaz = StringExt.Fmt("wsdd:sab,{0},{1},{2},{3},{4}", host, login, udDaId, sabFileName, poslVerze);
      return odkaz;
    }

    /// <summary>
    /// Accepts wsddVer but never branches on it, so the encoded form is always produced.
    /// </summary>
    public static string VratWSDDOdkazOtevritPoleSablon(Version wsddVer, string urlScheme, string urlHost, int urlPort, string appPath, string login) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var p = new WSDDFnPoleSablonParams(host + "/Kom/WSDD", login);
      var odkaz = "wsdd:pole_sab," + p.ToJsvEncForUrl();
      return odkaz;
    }

    public static string VratWsddUploadFldr(string urlScheme, string urlHost, int urlPort, string appPath, string login, string tgt) {
      //win
      var host = StringExt.Fmt(string.Format("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath), urlScheme, urlHost, urlPort, appPath);
      var odkaz = "wsdd:upload_fldr," + host + "," + login + "," + tgt;
      return odkaz;
    }

    /// <summary>
    /// Produces seven comma fields; bool and numbers use their default string form. For example,
    /// limits 100, 5000 and 50 with auAdmin true end in ",100,5000,50,True".
    /// </summary>
    public static string VratWsddUploadFldrLimit(string urlScheme, string urlHost, int urlPort, string appPath, string login, string tgt, int limitFileSysMB, long limitFldrKli, int limitFileUzivMB, bool auAdmin) {
      //win
      var host = StringExt.Fmt(string.Format("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath), urlScheme, urlHost, urlPort, appPath);
      var odkaz = String.Format("wsdd:upload_fldr_limit,{0},{1},{2},{3},{4},{5},{6}", host, login, tgt, limitFileSysMB, limitFldrKli, limitFileUzivMB, auAdmin);
      return odkaz;
    }

    /// <summary>
    /// Only origPath is encoded; the address and login are written as given, so the path can hold
    /// commas without splitting the fields.
    /// </summary>
    public static string VratWsddCompDoc(string urlScheme, string urlHost, int urlPort, string appPath, string login, string origPath) {
      //win
      var host = StringExt.Fmt(string.Format("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath), urlScheme, urlHost, urlPort, appPath);
      var odkaz = "wsdd:comp_doc," + host + "," + login + "," + origPath.ToJsvEncForUrl();
      return odkaz;
    }

    /// <summary>
    /// Same layout as VratWsddCompDoc, under the tag "merge_doc".
    /// </summary>
    public static string VratWsddMergeDoc(string urlScheme, string urlHost, int urlPort, string appPath, string login, string origPath) {
      //win
      var host = StringExt.Fmt(string.Format("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath), urlScheme, urlHost, urlPort, appPath);
      var odkaz = "wsdd:merge_doc," + host + "," + login + "," + origPath.ToJsvEncForUrl();
      return odkaz;
    }

    /// <summary>
    /// The version ids form a variable-length tail after the login: [4,7,9] gives
    /// "...,login,4,7,9". An empty array leaves a trailing comma after the login.
    /// </summary>
    public static string VratWsddPrintAll(string urlScheme, string urlHost, int urlPort, string appPath, string login, int[] idVer) {
      //win
      var host = StringExt.Fmt(string.Format("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath), urlScheme, urlHost, urlPort, appPath);
      var odkaz = "wsdd:print_all," + host + "," + login + "," + String.Join(",", idVer);
      return odkaz;
    }

    /// <summary>
    /// idDME precedes the attachment indexes, which form the tail: idDME 12 with [0,2] gives
    /// "...,login,12,0,2".
    /// </summary>
    public static string VratWsddPrintAllPrilDZ(string urlScheme, string urlHost, int urlPort, string appPath, string login, int idDME, int[] ixPril) {
      //win
      var host = StringExt.Fmt(string.Format("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath), urlScheme, urlHost, urlPort, appPath);
      var odkaz = String.Format("wsdd:fnc_print_all_pril_dz,{0},{1},{2},{3}", host, login, idDME, String.Join(",", ixPril));
      return odkaz;
    }

    /// <summary>
    /// The parameter object receives the bare address, without "/Kom/WSDD", together with the
    /// open-or-set flag, the id and the folder.
    /// </summary>
    public static string VratWSDDOdkazExterniSlozkaDok(string urlScheme, string urlHost, int urlPort, string appPath, string login, string pwdhash, string certThumbprint, bool nastavitOtevrit, int idKli, string slozka)
    {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var p = new WSDDFnExtSlozkaDokParams(host, login, pwdhash, certThumbprint, nastavitOtevrit, idKli, slozka);
      string odkaz = "wsdd:ext_slozka_dok," + p.ToJsvEncForUrl();
      return odkaz;
    }

    /// <summary>
    /// Only the text and the link go into the encoded parameters.
    /// </summary>
    public static string VratWSDDOdkazLinkEmailem(string urlScheme, string urlHost, int urlPort, string appPath, string text, string link) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var p = new WsddFnLinkEmailemParams(text, link);
      string odkaz = "wsdd:link_emailem," + p.ToJsvEncForUrl();
      return odkaz;
    }

    /// <summary>
    /// Reuses WSDDFnBaseParams with the session id and JenCertifikatyNaTokenu fixed to false.
    /// </summary>
    public static string VratWSDDOdkazKonverzeVybCert(string urlScheme, string urlHost, int urlPort, string appPath, string login, string pwdhash, string certThumbprint, string sessionId) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var p = new WSDDFnBaseParams(host, login, pwdhash, certThumbprint, sessionId, false);
      string odkaz = "wsdd:konv_vyb_cert," + p.ToJsvEncForUrl();
      return odkaz;
    }

    /// <summary>
    /// Passes the id sequence to WSDDFnKonverzeParams, which copies it into an array.
    /// </summary>
    public static string VratWSDDOdkazKonverze(string urlScheme, string urlHost, int urlPort, string appPath, string login, string pwdhash, string certThumbprint, bool kvalifikovanyMusiBytNaKlicence, IEnumerable<int> ids) {
      var host = StringExt.Fmt("{0}://{1}:{2}{3}", urlScheme, urlHost, urlPort, appPath);
      var p = new WSDDFnKonverzeParams(host, login, pwdhash, certThumbprint, kvalifikovanyMusiBytNaKlicence, ids);
      string odkaz = "wsdd:konv," + p.ToJsvEncForUrl();
      return odkaz;
    }

  }

  /// <summary>
  /// The constructor copies ids with ToArray, so later changes to the source collection do not
  /// reach Ids. A null ids argument makes ToArray throw ArgumentNullException.
  /// </summary>
  public class WSDDFnKonverzeParams {
    public string BaseUrl { get; set; }
    public string Login { get; set; }
    public string PwdHash { get; set; }
    public string CertThumbprint { get; set; }
    public int[] Ids { get; set; }
    public bool KvalifikovanyMusiBytNaKlicence { get; set; }

    public WSDDFnKonverzeParams(string baseUrl, string login, string pwdHash, string certThumbprint, bool kvalifikovanyMusiBytNaKlicence, IEnumerable<int> ids) {
      BaseUrl = baseUrl;
      Login = login;
      PwdHash = pwdHash;
      CertThumbprint = certThumbprint;
      KvalifikovanyMusiBytNaKlicence = kvalifikovanyMusiBytNaKlicence;
      Ids = ids.ToArray();
    }
    /// <summary>
    /// Leaves every property at its default, so Ids stays null until a deserializer fills it.
    /// </summary>
    [Obsolete("Jen pro deserializaci.")]
    public WSDDFnKonverzeParams() {
    }
  }

  /// <summary>
  /// The constructor assigns all six properties; the parameterless one leaves them at their
  /// defaults.
  /// </summary>
  public class WSDDFnBaseParams
  {
    public string BaseUrl { get; set; }
    public string Login { get; set; }
    public string PwdHash { get; set; }
    public string CertThumbprint { get; set; }
    public string SessionId { get; set; }
    public bool JenCertifikatyNaTokenu { get; set; }

    public WSDDFnBaseParams(string baseUrl, string login, string pwdHash, string certThumbprint, string sessionId, bool jenCertifikatyNaTokenu) {
      BaseUrl = baseUrl;
      Login = login;
      PwdHash = pwdHash;
      CertThumbprint = certThumbprint;
      SessionId = sessionId;
      JenCertifikatyNaTokenu = jenCertifikatyNaTokenu;
    }
    [Obsolete("Jen pro deserializaci.")]
    public WSDDFnBaseParams() {
    }
  }

  /// <summary>
  /// The EPR request and response classes are marked Serializable and each has a public
  /// parameterless constructor.
  /// </summary>
  [Serializable]
  public class WSDDEprVratSkupinuReq {
    public int IdSkupiny { get; set; }
    public string Login { get; set; }

    public WSDDEprVratSkupinuReq() {
    }

    public WSDDEprVratSkupinuReq(string login, int idSkupiny) {
      Login = login;
      IdSkupiny = idSkupiny;
    }
  }
  /// <summary>
  /// Inherits Err and SrvrException from WSDDRespBase alongside the list of submissions.
  /// </summary>
  [Serializable]
  public class WSDDEprVratSkupinuResp : WSDDRespBase {
    public WSDDEprRadek[] Podani { get; set; }

    public WSDDEprVratSkupinuResp() {
      // Starts Podani as a zero-length array rather than null, so reading it before assignment
      // yields no rows.
      Podani = new List<WSDDEprRadek>().ToArray();
    }
  }
  [Serializable]
  public class WSDDEprRadek {
    public int IdPodani { get; set; }
    public string CisloSpisu { get; set; }
    public string NazevSpisu { get; set; }
    public int IdDS { get; set; }
    public WSDDEprStav Stav { get; set; }

    public WSDDEprRadek() {
    }
  }
  /// <summary>
  /// The constructor takes the flag before the PDF bytes, in a different order from the property
  /// declarations.
  /// </summary>
  [Serializable]
  public class WSDDEprUlozPodaniReq {
    public int IdPodani { get; set; }
    public int IdDS { get; set; }
    public string Login { get; set; }
    public byte[] Pdf { get; set; }
    public bool MaDirectDocStore { get; set; }

    public WSDDEprUlozPodaniReq() {
    }
    public WSDDEprUlozPodaniReq(int idPodani, int idDs, string login, bool maDirectDocStore, byte[] pdf) {
      IdPodani = idPodani;
      IdDS = idDs;
      Login = login;
      MaDirectDocStore = maDirectDocStore;
      Pdf = pdf;
    }
  }
  /// <summary>
  /// Has no properties and does not derive from WSDDRespBase, so it carries no error text.
  /// </summary>
  [Serializable]
  public class WSDDEprUlozPodaniResp {
    public WSDDEprUlozPodaniResp() {
    }
  }
  [Serializable]
  public class WSDDEprVratPodaniReq {
    public string Login { get; set; }
    public int IdDocStore { get; set; }

    public WSDDEprVratPodaniReq() {
    }
    public WSDDEprVratPodaniReq(string login, int idDocStore) {
      Login = login;
      IdDocStore = idDocStore;
    }
  }
  /// <summary>
  /// Pdf stays null unless it is set after construction.
  /// </summary>
  [Serializable]
  public class WSDDEprVratPodaniResp : WSDDRespBase {
    public byte[] Pdf { get; set; }

    public WSDDEprVratPodaniResp() {
    }
  }
  [Serializable]
  public class WSDDEprSignSettReq {
    public string Login { get; set; }
    public string VybCert { get; set; }

    public WSDDEprSignSettReq() {
    }
    public WSDDEprSignSettReq(string login, string vybCert) {
      Login = login;
      VybCert = vybCert;
    }
  }
  /// <summary>
  /// Like WSDDEprUlozPodaniResp, this response is empty and carries no error fields.
  /// </summary>
  [Serializable]
  public class WSDDEprSignSettResp {
    public WSDDEprSignSettResp() {
    }
  }
  [Serializable]
  public class WSDDEprHotovaSkupReq {
    public int IdSkup { get; set; }
    public string Login { get; set; }

    public WSDDEprHotovaSkupReq() {
    }
    public WSDDEprHotovaSkupReq(int idSkup, string login) {
      IdSkup = idSkup;
      Login = login;
    }
  }
  [Serializable]
  public class WSDDEprHotovaSkupResp : WSDDRespBase {
    public WSDDEprHotovaSkupResp() {
    }
  }

  /// <summary>
  /// Three of the responses here derive from this base: the group, submission and finished-group
  /// responses. Err and SrvrException are null until assigned.
  /// </summary>
  [Serializable]
  public abstract class WSDDRespBase {
    public string Err { get; set; }
    public string SrvrException { get; set; }
  }

}
