/*
 * Wraps a REST service behind one base URL. Each public method builds a fresh RestSharp request
 * for a path under api/AddIn2, adds the stored login, password hash and certificate thumbprint
 * plus its own arguments, and sends the request with a new RestClient. Any unexpected status
 * becomes an ApplicationException that carries RestSharp's error text, its ResponseStatus and the
 * HTTP status. The only state shared by the methods is the four values fixed in the constructor,
 * so calls are independent and nothing in the class makes Login run first. Dates go out as UTC
 * text from ServiceStack.Text and byte payloads go by POST; another group of methods downloads an
 * installer, runs it and removes it, and a static helper loads settings, checks the login and
 * opens a returned link.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using RestSharp;
using WebSpis;
using WebSpis.Api;
using ServiceStack.Text;
using System.Windows.Forms;
using System.Diagnostics;
using log4net;
using System.Xml;

namespace OfficeCommon
{
    /// <summary>
    /// Holds no connection or session, because every method opens its own RestClient. One instance
    /// can serve any number of calls, and a failed call leaves nothing behind that must be reset.
    /// </summary>
    public class WebSpisClient
    {
        /// <summary>
        /// Used only by ChceckConnection, to record why the base URL could not be opened before it
        /// reports false.
        /// </summary>
        private static ILog _log = Logging.GetLogger(typeof(WebSpisClient));

        /// <summary>
        /// After the constructor this always ends with a slash. Besides being the RestClient base
        /// for every call, it is opened directly by ChceckConnection and sent as the baseUrl
        /// parameter by NovyTSLink and EditTermLink.
        /// </summary>
        private string url;
        /// <summary>
        /// This and the next two fields are set only in the constructor and travel with nearly
        /// every request. Each call carries them itself instead of relying on an earlier Login.
        /// </summary>
        private string login;
        private string pwdHash;
        private string certThumbprint;
        //pevné nastavení ReadWrite_Timeout = 10 minut
        private static int READWRITE_TIMEOUT = 10 * 60 * 1000;

        /// <summary>
        /// A null url throws NullReferenceException at the EndsWith check. The other arguments are
        /// stored without any check.
        /// </summary>
        public WebSpisClient(string url, string login, string pwdHash, string certThumbprint)
        {
            if (!url.EndsWith("/"))
                url = url + "/";
            this.url = url;
            this.login = login;
            this.pwdHash = pwdHash;
            this.certThumbprint = certThumbprint;
        }


        /// <summary>
        /// Sends the credentials as GET query parameters and returns the deserialized reply. Only a
        /// non-200 status throws, so a 200 reply whose content reports a problem comes back
        /// normally; this is why OtevriOdmenu checks the result for null and for a non-empty Err
        /// after calling this method.
        /// </summary>
        public AddInLoginResp Login()
        {
            var request = new RestRequest("api/AddIn2/Login");
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            var client = new RestClient(url);
            // Get<T> sends the request and deserializes the body into T. Transport failures
            // surface in the returned status fields instead of as exceptions, which is why every
            // method checks StatusCode rather than catching.
            var response = client.Get<AddInLoginResp>(request);

            // Any status other than 200 lands here, including a request that never got an HTTP
            // answer. The message joins RestSharp's error text, its ResponseStatus and the HTTP
            // status so these cases can be told apart in logs.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba přihlášení {0} {1} ({2}/{3})", login, response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //AddInLoginResp Login()


        /// <summary>
        /// Both bounds are converted to UTC before ServiceStack.Text serializes them, so the server
        /// receives the same instant whatever the local zone: at UTC+2 a local 14:00 goes out as
        /// 12:00 UTC. ToUniversalTime treats a value of Unspecified kind as local and leaves a
        /// value of Utc kind unchanged.
        /// </summary>
        public IEnumerable<AddInKalResp> Kal(DateTime dOd, DateTime dDo)
        {
            var request = new RestRequest("api/AddIn2/Kal");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            string sdOd = ServiceStack.Text.JsonSerializer.SerializeToString(dOd.ToUniversalTime());
            request.AddParameter("sdOd", sdOd);

            string sdDo = ServiceStack.Text.JsonSerializer.SerializeToString(dDo.ToUniversalTime());
            request.AddParameter("sdDo", sdDo);

            var client = new RestClient(url);
            // The list is returned exactly as deserialized. Any dates inside keep the form the
            // deserializer produced; compare Verze, which converts its row times to local.
            var response = client.Get<IEnumerable<AddInKalResp>>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba stažení přehledu kalendáře {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            }

            return response.Data;
        } //Kal(...)


        // Z kalendáře
        public AddInKalResp One(int id)
        {
            // Asks for a single item by its numeric id, sent with the usual three credential
            // values. A non-200 status throws with the id in the message, so the failing item can
            // be identified.
            var request = new RestRequest("api/AddIn2/One");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("id", id);

            var client = new RestClient(url);
            var response = client.Get<AddInKalResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení kalendáře {0} {1} ({2}/{3})", id, response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //AddInKalResp One(int id)


        /// <summary>
        /// Sent by GET, so every value, including the free text in popis, travels in the query
        /// string. Null texts are replaced by empty strings so the server always gets a string for
        /// each one. The int returned is whatever the 200 body holds.
        /// </summary>
        public int CreateKalendar(DateTime dOd, DateTime dDo, string predmet, string popis, string misto, int spis)
        {
            var request = new RestRequest("api/AddIn2/CreateKalendar");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            string sdOd = ServiceStack.Text.JsonSerializer.SerializeToString(dOd.ToUniversalTime());
            request.AddParameter("sdOd", sdOd);

            string sdDo = ServiceStack.Text.JsonSerializer.SerializeToString(dDo.ToUniversalTime());
            request.AddParameter("sdDo", sdDo);

            request.AddParameter("predmet", predmet ?? "");
            request.AddParameter("popis", popis ?? "");
            request.AddParameter("misto", misto ?? "");
            request.AddParameter("spis", spis);

            var client = new RestClient(url);
            var response = client.Get<int>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba vytvoření kalendáře - {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            } //if

            return response.Data;
        } //CreateKalendar(...)


        // Zaloguje email
        public int CreateEmail(DateTime datum, string senderEml, string senderTxt, string recipTxt, string predmet, string text, bool seen, bool flagged, int spis, byte[] obsah)
        {
            // Unlike the GET methods, this one has RestSharp put its plain parameters in the POST
            // body instead of the URL. This way the serialized content and long texts need not fit
            // into a query string. Its names start with capitals (Login, SDatum, SObsah), as in
            // the other POST methods.
            var request = new RestRequest("api/AddIn2/Post");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("Login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            // The date goes out as UTC, like the calendar bounds, so the receiving side always
            // gets the same time base.
            var sDatumString = ServiceStack.Text.JsonSerializer.SerializeToString(datum.ToUniversalTime());
            request.AddParameter("SDatum", sDatumString);
            request.AddParameter("SenderEml", senderEml ?? "");
            request.AddParameter("SenderTxt", senderTxt ?? "");
            request.AddParameter("RecipTxt", recipTxt ?? "");
            request.AddParameter("Predmet", predmet ?? "");
            request.AddParameter("Text", text ?? "");
            request.AddParameter("Seen", seen);
            request.AddParameter("Flagged", flagged);
            request.AddParameter("Spis", spis);
            // ServiceStack.Text serializes the byte array into one JSON string value, which is
            // sent as SObsah. The same pattern carries binary content in NewDoc, the version
            // uploads and the conversion methods.
            var sObsahString = ServiceStack.Text.JsonSerializer.SerializeToString(obsah);
            request.AddParameter("SObsah", sObsahString);

            var client = new RestClient(url);
            var response = client.Post<int>(request); //používám POST - moc tam těch parametrů, které jsou dlouhé i 300000 bajtů

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba uložení emailu - {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            } //if

            return response.Data;
        } //CreateEmail(...)

        /// <summary>
        /// The query text is passed unchanged, and RestSharp URL-encodes it into the query string.
        /// Characters such as spaces or ampersands therefore reach the server as typed, and the
        /// matching rows come back as deserialized.
        /// </summary>
        public IEnumerable<AddInACResp> ACSpisu(string query)
        {
            var request = new RestRequest("api/AddIn2/ACSpisu");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("query", query);

            var client = new RestClient(url);
            var response = client.Get<IEnumerable<AddInACResp>>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba získání seznamu spisů - {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            }

            return response.Data;
        } //ACSpisu(...)


        // Časovky
        public string NovyTSLink(DateTime dOd, DateTime dDo, string docPath)
        {
            // The document path goes through ToBase64ForUrl before it is sent, and this instance's
            // own base URL goes along as baseUrl. The string returned is what OtevriOdmenu opens
            // in a browser window, and that caller passes an empty string instead of a null path.
            var request = new RestRequest("api/AddIn2/NovyTSLink");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            string sdOd = ServiceStack.Text.JsonSerializer.SerializeToString(dOd.ToUniversalTime());
            request.AddParameter("sdOd", sdOd);

            string sdDo = ServiceStack.Text.JsonSerializer.SerializeToString(dDo.ToUniversalTime());
            request.AddParameter("sdDo", sdDo);

            request.AddParameter("docPath", docPath.ToBase64ForUrl());
            request.AddParameter("baseUrl", url);

            var client = new RestClient(url);
            var response = client.Get<string>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba nového timesheetu - {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            } //if

            return response.Data;
        } //NovyTSLink()


        // Kalendář
        public string EditTermLink(int id)
        {
            // Same shape as NovyTSLink. The base URL travels as baseUrl and the reply is returned
            // as a plain string, here for the item with the given id.
            var request = new RestRequest("api/AddIn2/EditTermLink");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("id", id);
            request.AddParameter("baseUrl", url);

            var client = new RestClient(url);
            var response = client.Get<string>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba editace schůzky - {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            } //if

            return response.Data;
        } //EditTermLink()


        #region Aktualizace Office add-inu
        //Lokace pro Office add-in
        public Version VerzeOffice()
        {
            // Carries no credentials at all; the version is chosen only by the path. The result
            // therefore does not depend on which user is stored.
            var request = new RestRequest("api/AddIn2/VerzeOfficeNoLo");
            request.RequestFormat = DataFormat.Json;

            var client = new RestClient(url);
            var response = client.Get<AddInVerzeResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba zjištění verze - {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            }

            // Builds a four-part Version: Major 1, Minor 4, Build 20 and Revision 3 give 1.4.20.3.
            // A null reply throws NullReferenceException here, and a negative part makes the
            // Version constructor throw ArgumentOutOfRangeException.
            return new Version(response.Data.Major, response.Data.Minor, response.Data.Build, response.Data.Revision);
        }//Version VerzeOffice()


        /// <summary>
        /// Requests the package for one version without credentials and receives it as base64 text,
        /// which is decoded into bytes.
        /// </summary>
        public byte[] DownloadOffice(Version ver)
        {
            var request = new RestRequest("api/AddIn2/DownloadOfficeNoLo");
            request.RequestFormat = DataFormat.Json;

            // The parts go as four separate integer parameters, not as one dotted string. If ver
            // was built with fewer than four parts, its missing Build or Revision is -1 and is
            // sent that way.
            request.AddParameter("major", ver.Major);
            request.AddParameter("minor", ver.Minor);
            request.AddParameter("build", ver.Build);
            request.AddParameter("revision", ver.Revision);
            var client = new RestClient(url);
            var response = client.Get<string>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format(
                    "Chyba stažení aktualizace - {0} ({1}/{2})",
                    response.ErrorMessage,
                    response.ResponseStatus,
                    response.StatusCode));
            }

            // Convert.FromBase64String throws FormatException when the body is not valid base64,
            // and ArgumentNullException when no data was deserialized.
            return Convert.FromBase64String(response.Data);
        } //DownloadOffice()


        //Stazeni 
        public string StazeniARozbaleniOffice(Version ver)
        {
            // Order matters: the file must be fully written before it is run. The returned path
            // names the installer that Rozbaleni has already tried to delete, so the file may no
            // longer exist when the caller sees the path.
            var app = StazeniOffice(ver);
            Rozbaleni(app);
            return app;
        }

        /// <summary>
        /// Holds the whole package in memory first and then writes it in one step. If the download
        /// throws, nothing is written and no folder work is done.
        /// </summary>
        public string StazeniOffice(Version ver)
        {
            //Stáhnout verzi ze serveru
            var verze = DownloadOffice(ver);

            //Vytvořit složku pro stažení nového verze
            //Do roaming - je to moc dlouhá cesta
            UserSettings user;
            MachineSettings settings;
            // The target folder comes from the machine settings. Directory.CreateDirectory also
            // creates any missing parent folders on the way.
            SettingsDataAccess.LoadSettings(out user, out settings);
            var folder = settings.InstallPath;
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            //Uložení nového PackageElementFile
            var name = string.Format("Office_{0}.exe", ver);
            var pathOffice = Path.Combine(folder, name);
            File.WriteAllBytes(pathOffice, verze);
            return pathOffice;
        } //StazeniOffice()


        /// <summary>
        /// Runs the given executable with fixed arguments and blocks the calling thread until it
        /// exits. It then waits for the file to be released, tries to delete it, and finally
        /// reports a non-zero exit code as an ApplicationException. The exit code is checked last
        /// so the delete is attempted even when the run failed.
        /// </summary>
        public void Rozbaleni(string fullPath)
        {
            //Spuštění rozbalení nové verze aplikace
            var startInfo = new ProcessStartInfo();
            // The path just written is itself the program that is started.
            startInfo.FileName = fullPath;
            startInfo.Arguments = "-y -gm2";
            var priUp = Process.Start(startInfo);
            // WaitForExit has no timeout here, so a process that never ends keeps this call
            // waiting indefinitely.
            priUp.WaitForExit();

            // Zkusit něco udělat s instalátorem a smazat ho
            var wait = 60; //max 60 vteřin na smazání instalátoru než nám Windows uvolní soubory
            // Polls at most 60 times, about one second apart. Opening the file for writing
            // succeeds only once no process still holds it, and the using block closes that handle
            // before break leaves the loop. The counter drops only after a failed attempt, since
            // success exits first, so the worst case is about 60 seconds.
            while (wait > 0)
            {
                try
                {
                    using (File.OpenWrite(fullPath))
                        break;
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(1000);
                }
                wait--;
            }

            try
            {
                // A failed delete is ignored: a file still locked after the wait stays on disk,
                // and the method goes on to the exit-code check.
                File.Delete(fullPath);
            }
            catch (Exception)
            {
            }

            // ExitCode can be read here because WaitForExit has already returned. A run ending
            // with code 2, for example, throws with the path and the 2 in the message.
            if (priUp.ExitCode != 0)
                throw new ApplicationException(string.Format("Chyba rozbalení aktualizace - {0} ({1})", fullPath, priUp.ExitCode));
        } //Rozbaleni()
        #endregion


        #region Otevření DMS v Office
        /// <summary>
        /// Sends the document path encoded with ToBase64ForUrl, as NovyTSLink does. The server's
        /// description of that path is returned unchanged.
        /// </summary>
        public AddInKlientSpisSlozkaDokumentZCestyResp KlientSpisSlozkaDokumentZCesty(string docPath)
        {
            var request = new RestRequest("api/AddIn2/KlientSpisSlozkaDokumentZCesty");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("docPath", docPath.ToBase64ForUrl());

            var client = new RestClient(url);
            var response = client.Get<AddInKlientSpisSlozkaDokumentZCestyResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení informací o aktivním dokumentu {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //KlientSpisSlozkaDokumentZCesty(...)



        // Odkazy na zákony
        public IEnumerable<AddInOdkazyNaZakonyResp> OdkazyNaZakony(int idDoc)
        {
            // Looks up by a single document id and returns the deserialized list without further
            // processing.
            var request = new RestRequest("api/AddIn2/OdkazyNaZakony");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idDoc", idDoc);

            var client = new RestClient(url);
            var response = client.Get<IEnumerable<AddInOdkazyNaZakonyResp>>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení odkazů na zákony {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //OdkazyNaZakony(...)



        // Složky
        public IEnumerable<FldrRow> Slozky(int idKli, int idSpi, int idSlozky)
        {
            // The three ids go together in one query. Dokumenty takes the same three ids under the
            // same parameter names, so a change to these names usually has to be made in both
            // methods.
            var request = new RestRequest("api/AddIn2/Slozky");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKli", idKli);
            request.AddParameter("idSpi", idSpi);
            request.AddParameter("idSlozky", idSlozky);

            var client = new RestClient(url);
            var response = client.Get<IEnumerable<FldrRow>>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení seznamu složek {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //Slozky(...)



        // Dokumenty
        public IEnumerable<DocRow> Dokumenty(int idKli, int idSpi, int idSlozky)
        {
            var request = new RestRequest("api/AddIn2/Dokumenty");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKli", idKli);
            request.AddParameter("idSpi", idSpi);
            request.AddParameter("idSlozky", idSlozky);

            var client = new RestClient(url);
            var response = client.Get<IEnumerable<DocRow>>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení seznamu dokumentů {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //Dokumenty(...)



        // Verze
        public IEnumerable<VerzeRow> Verze(int idDoc)
        {
            // Unlike the other list calls, this one changes the rows before returning them.
            var request = new RestRequest("api/AddIn2/Verze");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idDoc", idDoc);

            var client = new RestClient(url);
            var response = client.Get<IEnumerable<VerzeRow>>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení seznamu verzí {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            // Converts both timestamps on every row to local time in place, the reverse of the UTC
            // conversion applied when dates are sent: 12:00 UTC shows as 14:00 at UTC+2.
            // ToLocalTime treats Unspecified kind as UTC and leaves Local kind unchanged. A null
            // list throws NullReferenceException at the foreach.
            foreach (var x in response.Data)
            {
                x.CasVytv = x.CasVytv.ToLocalTime();
                x.CasZmeny = x.CasZmeny.ToLocalTime();
            }

            return response.Data;
        } //Verze(...)



        // GetVerzeBin
        public VerzeBinResp GetVerzeBin(int idVer)
        {
            // Fetches the stored content for one version id. The reply is returned as
            // deserialized, with no decoding on the client side.
            var request = new RestRequest("api/AddIn2/GetVerzeBin");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idVer", idVer);

            var client = new RestClient(url);
            var response = client.Get<VerzeBinResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení verze {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //GetVerzeBin(...)



        // GetVerzeInfo
        public VerzeInfoResp GetVerzeInfo(int idVer)
        {
            // Same request shape as GetVerzeBin, differing only in path and reply type.
            var request = new RestRequest("api/AddIn2/GetVerzeInfo");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idVer", idVer);

            var client = new RestClient(url);
            var response = client.Get<VerzeInfoResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení informací o verzi {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //GetVerzeInfo(...)



        // GetUpustenyDokument
        public UpustenyDokumentResp GetUpustenyDokument(string divId)
        {
            // Selects by the string divId rather than a numeric id, and passes it through
            // unchanged.
            var request = new RestRequest("api/AddIn2/GetUpustenyDokument");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("divId", divId);

            var client = new RestClient(url);
            var response = client.Get<UpustenyDokumentResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení upuštěného dokumentu {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //GetUpustenyDokument(...)



        // Vytvoření dokumentu
        public string MuzeUlozitDoc(int idKli, int idSpi, int idSl, string nazevPrip)
        {
            // Sends the target ids and the name, and returns the server's string reply without
            // interpreting it. The caller must decide what an empty or non-empty answer means;
            // unlike NewDoc, a null name is not replaced here.
            var request = new RestRequest("api/AddIn2/MuzeUlozitDoc");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKli", idKli);
            request.AddParameter("idSpi", idSpi);
            request.AddParameter("idSl", idSl);
            request.AddParameter("nazevPrip", nazevPrip);

            var client = new RestClient(url);
            var response = client.Get<string>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba kontroly uložení {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //MuzeUlozitDoc(...)



        // Upuštění dokumentu
        public int NewDoc(int idKli, int idSpi, int idSl, string nazevPrip, byte[] obsah)
        {
            // Sent by POST like CreateEmail, with capitalized names. A null name becomes an empty
            // string, and the returned int is the value from the 200 body.
            var request = new RestRequest("api/AddIn2/NewDoc");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("IdKli", idKli);
            request.AddParameter("IdSpi", idSpi);
            request.AddParameter("IdSl", idSl);
            request.AddParameter("NazevPrip", nazevPrip ?? "");
            var sObsahString = ServiceStack.Text.JsonSerializer.SerializeToString(obsah);
            request.AddParameter("SObsah", sObsahString);
            var client = new RestClient(url);
            var response = client.Post<int>(request); //používám POST - moc tam těch parametrů, které jsou dlouhé i 300000 bajtů

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba uložení dokumentu - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //NewDoc(...)



        // GetPrilDZBin
        public PrilDZBinResp GetPrilDZBin(int idDME, int ixPril)
        {
            // Sends the two numbers idDME and ixPril together and returns the deserialized reply.
            var request = new RestRequest("api/AddIn2/GetPrilDZBin");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idDME", idDME);
            request.AddParameter("ixPril", ixPril);

            var client = new RestClient(url);
            var response = client.Get<PrilDZBinResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba stažení přílohy - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //GetPrilDZBin(...)
        #endregion


        #region Kontrola připojení

        /// <summary>
        /// Opens a plain GET stream to the base URL with WebClient and closes it without reading
        /// anything. Any exception, from a name lookup failure to an HTTP error status raised as
        /// WebException, is logged at Info level and reported as false. Because of this the method
        /// never throws to its caller.
        /// </summary>
        public bool ChceckConnection()
        {
            try
            {
                using (var client = new WebClient())
                using (var stream = client.OpenRead(this.url))
                {
                    stream.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log.Info("Nepřipojen k internetu (" + this.url + ").", ex);
                return false;
            }
        }

        #endregion

        #region "TimeSheet"

        /// <summary>
        /// Static, so it needs no existing instance. It reads the stored settings, stops with a
        /// wwMsg message when no URL is set, and builds a client from the stored user. It then
        /// checks the login and asks NovyTSLink for a link, which it opens in a new browser window.
        /// </summary>
        public static void OtevriOdmenu(DateTime dtFrom, DateTime dtTo, string docPath)
        {
            //načíst nastavení
            UserSettings user = null;
            MachineSettings settings = null;
            SettingsDataAccess.LoadSettings(out user, out settings);
            // An empty or null Url returns here before any request is made, so the constructor
            // never receives a null url on this path.
            if (string.IsNullOrEmpty(settings.Url)) { wwMsg.Show(@"Není provedené nastavení", "WebSpis"); return; }


            // The result of PwdHash.Get on the stored password is what this client later sends as
            // pwdHash.
            var spisBase = new WebSpisClient(settings.Url, user.Login, PwdHash.Get(user.Pwd), user.CertThumbprint);

            //Login
            var loginResp = spisBase.Login();
            // A non-200 status has already thrown inside Login, and that exception is not caught
            // here. This check handles a reply that arrived but is null or carries a non-empty
            // Err.
            if (loginResp == null || !string.IsNullOrEmpty(loginResp.Err))
            {
                wwMsg.Show("Zadané jméno a heslo nepatří žádnému uživateli WebSpisu.", "WebSpis");
                return;
            }

            // Builds a second client from the same settings values, so it holds the same four
            // values as the first one.
            spisBase = new WebSpisClient(settings.Url, user.Login, PwdHash.Get(user.Pwd), user.CertThumbprint);
            var link = spisBase.NovyTSLink(dtFrom, dtTo, docPath ?? "");
            // The link is wrapped in double quotes so it stays one command-line argument even if
            // it contains spaces.
            string arguments = @"--new-window """ + link + @"""";
            System.Diagnostics.Process.Start("chrome.exe", arguments);
        }
        #endregion


        /// <summary>
        /// Uses the non-generic Get because no body is expected. Only 204 No Content counts as
        /// success, so even a 200 reply throws; every method here that returns nothing follows this
        /// rule.
        /// </summary>
        public void ZapisUdalostOtevreni(int idVer, string lokSlozka)
        {
            var request = new RestRequest("api/AddIn2/ZapisUdalostOtevreni");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idVer", idVer);
            request.AddParameter("lokSlozka", lokSlozka);

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba kontroly uložení {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //ZapisUdalostOtevreni(...)



        // UlozeniVerze
        public void UlozeniVerze(int idVer, string lokSlozka, bool zapsatUdalostZavreno, bool bylaZmena, byte[] obsah)
        {
            // Posts the content together with two flags, and a null lokSlozka is sent as an empty
            // string. The only status accepted is 204.
            var request = new RestRequest("api/AddIn2/UlozeniVerze");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("IdVer", idVer);
            request.AddParameter("LokSlozka", lokSlozka ?? "");
            request.AddParameter("ZapsatUdalostZavreno", zapsatUdalostZavreno);
            request.AddParameter("BylaZmena", bylaZmena);
            var sObsahString = ServiceStack.Text.JsonSerializer.SerializeToString(obsah);
            request.AddParameter("SObsah", sObsahString);
            var client = new RestClient(url);
            var response = client.Post(request); //používám POST - moc tam těch parametrů, které jsou dlouhé i 300000 bajtů

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba uložení obsahu verze - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //UlozeniVerze(...)



        // UlozeniNoveVerze
        public UlozeniNoveVerzeResp UlozeniNoveVerze(int idOldVer, string lokSlozka, DateTime casVytv, byte[] obsah)
        {
            // Same upload pattern as UlozeniVerze but with a reply. casVytv goes out as UTC like
            // the other dates, and success needs 200 instead of 204.
            var request = new RestRequest("api/AddIn2/UlozeniNoveVerze");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("IdOldVer", idOldVer);
            request.AddParameter("LokSlozka", lokSlozka ?? "");
            var sCasVytvString = ServiceStack.Text.JsonSerializer.SerializeToString(casVytv.ToUniversalTime());
            request.AddParameter("SCasVytv", sCasVytvString);
            var sObsahString = ServiceStack.Text.JsonSerializer.SerializeToString(obsah);
            request.AddParameter("SObsah", sObsahString);
            var client = new RestClient(url);
            var response = client.Post<UlozeniNoveVerzeResp>(request); //používám POST - moc tam těch parametrů, které jsou dlouhé i 300000 bajtů

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba uložení nové verze - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //UlozeniNoveVerze(...)



        // UlozeniExterniSlozkyDok
        public void UlozeniExterniSlozkyDok(int idKli, string slozka)
        {
            // Sends a folder string for a numeric id over GET. A null folder becomes an empty
            // string, and success is 204.
            var request = new RestRequest("api/AddIn2/UlozeniExterniSlozkyDok");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKli", idKli);
            request.AddParameter("slozka", slozka ?? "");

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba uložení externí složky dokumentů - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //UlozeniExterniSlozkyDok(...)

        // KONVERZE
        // KonverzeVybCert
        public void KonverzeVybCert(string vydavatel, string kvalifikovanyCN, string kvalifikovanyTP, string komercniCN, string komercniTP, string cpLogin, string cpPwd)
        {
            // All seven values, including cpLogin and cpPwd, go into the query string of a GET
            // like every other parameter here. Success is 204.
            var request = new RestRequest("api/AddIn2/KonverzeVybCert");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            //data pro konvezi
            request.AddParameter("vydavatel", vydavatel);
            request.AddParameter("kvalifikovanyCN", kvalifikovanyCN);
            request.AddParameter("kvalifikovanyTP", kvalifikovanyTP);
            request.AddParameter("komercniCN", komercniCN);
            request.AddParameter("komercniTP", komercniTP);
            request.AddParameter("cpLogin", cpLogin);
            request.AddParameter("cpPwd", cpPwd);

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeVybCert - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //KonverzeVybCert(...)



        // KonverzeSeznamCert
        public KonverzeSeznamCertResp KonverzeSeznamCert(int idKonverze)
        {
            // Returns the deserialized reply for one conversion id. This GET uses the capitalized
            // Login and PwdHash names, like the POST methods, unlike most other GET calls.
            var request = new RestRequest("api/AddIn2/KonverzeSeznamCert");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKonverze", idKonverze);

            var client = new RestClient(url);
            var response = client.Get<KonverzeSeznamCertResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeSeznamCert - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //KonverzeSeznamCert(...)



        // KonverzeNastavCertSkupiny
        public void KonverzeNastavCertSkupiny(int idKonverze, int idKonverzeCertifikat)
        {
            // Sends two ids in one call and expects 204.
            var request = new RestRequest("api/AddIn2/KonverzeNastavCertSkupiny");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKonverze", idKonverze);
            request.AddParameter("idKonverzeCertifikat", idKonverzeCertifikat);

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeNastavCertSkupiny - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //KonverzeNastavCertSkupiny(...)



        // KonverzeDotazPrevodDoPdf
        public KonverzeELDotazPrevodDoPdfResp KonverzeDotazPrevodDoPdf(int idKonverze)
        {
            // Returns the deserialized reply for one conversion id, with the capitalized
            // credential names and 200 required.
            var request = new RestRequest("api/AddIn2/KonverzeDotazPrevodDoPdf");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKonverze", idKonverze);

            var client = new RestClient(url);
            var response = client.Get<KonverzeELDotazPrevodDoPdfResp>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeDotazPrevodDoPdf - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //KonverzeDotazPrevodDoPdf(...)



        // KonverzeDokoncenPrevodDoPdf
        public void KonverzeDokoncenPrevodDoPdf(int idKonverze, byte[] obsah)
        {
            // Uploads the produced bytes for a conversion by POST and expects 204. KonverzeChyba
            // and KonverzeNelze report on the same kind of id with a text instead.
            var request = new RestRequest("api/AddIn2/KonverzeDokoncenPrevodDoPdf");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("IdKonverze", idKonverze);
            var sObsahString = ServiceStack.Text.JsonSerializer.SerializeToString(obsah);
            request.AddParameter("SObsah", sObsahString);
            var client = new RestClient(url);
            var response = client.Post(request); //používám POST - moc tam těch parametrů, které jsou dlouhé i 300000 bajtů

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeDokoncenPrevodDoPdf - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //KonverzeDokoncenPrevodDoPdf(...)



        // KonverzeChyba
        public void KonverzeChyba(int idKonverze, string popis)
        {
            // Differs from KonverzeNelze only in its path. Both send the id and a description over
            // GET and require 204.
            var request = new RestRequest("api/AddIn2/KonverzeChyba");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKonverze", idKonverze);
            request.AddParameter("popis", popis);

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeChyba - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //KonverzeChyba(...)



        // KonverzeNelze
        public void KonverzeNelze(int idKonverze, string popis)
        {
            // The id and popis are passed unchanged, and popis is not replaced when null.
            var request = new RestRequest("api/AddIn2/KonverzeNelze");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKonverze", idKonverze);
            request.AddParameter("popis", popis);

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeNelze - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //KonverzeNelze(...)



        // KonverzeStart
        public UrlPozadavekKonverze KonverzeStart(int idKonverze)
        {
            // One of the three calls given the long timeout. Both Timeout and ReadWriteTimeout are
            // set to READWRITE_TIMEOUT, 10 × 60 × 1000 = 600000 ms, so a slow reply is awaited up
            // to ten minutes instead of the request defaults. The guard means a non-positive value
            // leaves those defaults in place.
            var request = new RestRequest("api/AddIn2/KonverzeStart");
            if (READWRITE_TIMEOUT > 0)
            {
                request.ReadWriteTimeout = READWRITE_TIMEOUT;
                request.Timeout = READWRITE_TIMEOUT;
            }
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKonverze", idKonverze);

            var client = new RestClient(url);
            var response = client.Get<UrlPozadavekKonverze>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeStart - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //KonverzeStart(...)



        // KonverzeDo
        public UrlPozadavekKonverze KonverzeDo(int idKonverze, HttpStatusCode statusCode, List<NazevHodnota> cookies, List<NazevHodnota> headers, byte[] obsah)
        {
            // Posts the outcome of one step back to the server: the status, the cookies and
            // headers each serialized to JSON text, and the raw content. It gets the same
            // ten-minute timeouts as KonverzeStart.
            var request = new RestRequest("api/AddIn2/KonverzeDo");
            if (READWRITE_TIMEOUT > 0)
            {
                request.ReadWriteTimeout = READWRITE_TIMEOUT;
                request.Timeout = READWRITE_TIMEOUT;
            }
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("IdKonverze", idKonverze);
            // RestSharp turns the enum into text with ToString, so HttpStatusCode.NotFound goes
            // out as NotFound rather than 404.
            request.AddParameter("StatusCode", statusCode);
            request.AddParameter("SCookies", ServiceStack.Text.JsonSerializer.SerializeToString(cookies));
            request.AddParameter("SHeaders", ServiceStack.Text.JsonSerializer.SerializeToString(headers));
            var sObsahString = ServiceStack.Text.JsonSerializer.SerializeToString(obsah);
            request.AddParameter("SObsah", sObsahString);

            var client = new RestClient(url);
            var response = client.Post<UrlPozadavekKonverze>(request); //používám POST - moc těch parametrů, které jsou dlouhé 300kb

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeDo - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
            // Runs only after the 200 check and turns the reply's SCookies text back into the
            // Cookies list, so callers can read Cookies directly. A null Data throws
            // NullReferenceException here.
            response.Data.Cookies = ServiceStack.Text.JsonSerializer.DeserializeFromString<List<NazevHodnota>>(response.Data.SCookies);

            return response.Data;
        } //KonverzeDo(...)



        // KonverzeLE_Priprav
        public KonverzeLEDataProPodepsani KonverzeLE_Priprav(int idKonverze)
        {
            // Third call with the long timeout; otherwise a plain GET that returns the
            // deserialized reply.
            var request = new RestRequest("api/AddIn2/KonverzeLE_Priprav");
            if (READWRITE_TIMEOUT > 0)
            {
                request.ReadWriteTimeout = READWRITE_TIMEOUT;
                request.Timeout = READWRITE_TIMEOUT;
            }
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idKonverze", idKonverze);

            var client = new RestClient(url);
            var response = client.Get<KonverzeLEDataProPodepsani>(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeLEDataProPodepsani - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }

            return response.Data;
        } //KonverzeLE_Priprav(...)



        // KonverzeLE_Dokonci
        public void KonverzeLE_Dokonci(int idKonverze, string xml, byte[] pdf)
        {
            // Posts the xml text and the pdf bytes together. Unlike the three calls before it, no
            // long timeout is set, so the request defaults apply.
            var request = new RestRequest("api/AddIn2/KonverzeLE_Dokonci");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("Login", login);
            request.AddParameter("PwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("IdKonverze", idKonverze);
            request.AddParameter("Xml", xml);
            var sObsahString = ServiceStack.Text.JsonSerializer.SerializeToString(pdf);
            request.AddParameter("SPdf", sObsahString);

            var client = new RestClient(url);
            var response = client.Post(request); //používám POST - moc tam těch parametrů, které jsou dlouhé i 300000 bajtů

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba KonverzeLE_Dokonci - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //KonverzeLE_Dokonci(...)



        //PdfPodepsat_Konec
        public void PdfPodepsat_Konec(int idDoc)
        {
            // Reports a single document id over GET and expects 204.
            var request = new RestRequest("api/AddIn2/PdfPodepsat_Konec");
            request.RequestFormat = DataFormat.Json;

            //login a pass do zásuvky
            request.AddParameter("login", login);
            request.AddParameter("pwdHash", pwdHash);
            request.AddParameter("thumbprint", certThumbprint);

            request.AddParameter("idDoc", idDoc);

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba PdfPodepsat_Konec - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //PdfPodepsat_Konec(...)



        // Log([FromQuery] LogLevel level, [FromQuery] string msg)
        public void Log(LogLevel level, string msg)
        {
            // Only the login goes with this request, not the hash or thumbprint. The level enum
            // goes out by its name, as described for KonverzeDo. A failed write throws like any
            // other call, so a caller logging from inside an error handler can get a second
            // exception.
            var request = new RestRequest("api/AddIn2/Log");
            request.RequestFormat = DataFormat.Json;

            request.AddParameter("login", login);

            request.AddParameter("level", level);
            request.AddParameter("msg", msg);

            var client = new RestClient(url);
            var response = client.Get(request);

            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new ApplicationException(string.Format("Chyba uložení logu - {0} ({1}/{2})", response.ErrorMessage, response.ResponseStatus, response.StatusCode));
            }
        } //Log(...)

    } //class WebSpisClient
}
