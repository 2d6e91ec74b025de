/*
 * Continues DocumentServerTests with the same fixture and client, covering calendar entries,
 * filing an e-mail into a case, timesheet links, PDF conversion and signing, and client logging.
 * The conversion test drives per-job state kept on the server. KonverzeStart answers Konec until a
 * certificate group is set and a PDF has been delivered. It then answers Request with the URL and
 * body to post. KonverzeDo turns the HTTP result into the next command, and KonverzeLE_Dokonci or
 * KonverzeNelze close the job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using WebSpis.Api;
using WebSpis.Tools;
using Xunit;
using Ss = ServiceStack.Text.JsonSerializer;

namespace OfficeCommon.Tests
{
    // Calendar, e-mail, timesheet, conversion and log, against the same stand-in server.
    public partial class DocumentServerTests
    {
        [Fact]
        public void CalendarMeeting()
        {
            var od = new DateTime(2025, 6, 2, 9, 0, 0, DateTimeKind.Utc);
            // The last argument is case 11, which is why the returned entry names that case's
            // title in Spis.
            var id = wsc.CreateKalendar(od, od.AddHours(1), "Porada", "rozpočet", "zasedačka", 11);
            // Kal returns entries overlapping the range. A query starting 30 minutes into the
            // meeting still finds it, while one starting exactly at its end finds nothing.
            var kal = wsc.Kal(od.AddMinutes(30), od.AddHours(3)).Single();
            Assert.Equal(id, kal.Id);
            Assert.Equal("Pracovní spor", kal.Spis);
            Assert.Equal(AddInKalResp.Typy.Schuzka, kal.Typ);
            Assert.Equal(od, kal.CasOd.ToUniversalTime());
            Assert.Empty(wsc.Kal(od.AddHours(1), od.AddHours(2)));
            // An older range returns the one deadline-type entry already held by the server.
            Assert.Equal(AddInKalResp.Typy.Termin, wsc.Kal(new DateTime(2024, 3, 1), new DateTime(2024, 4, 1)).Single().Typ);

            var one = wsc.One(id);
            Assert.Equal("Porada", one.Predmet);
            Assert.Equal("zasedačka", one.Misto);
            // The edit link is the server Url followed by "Kalendar/Udalost/" and the entry id.
            Assert.Equal(srv.Url + "Kalendar/Udalost/" + id, wsc.EditTermLink(id));
            Assert.Throws<ApplicationException>(() => wsc.One(9999));
        }

        [Fact]
        public void EmailIntoCase()
        {
            // ACSpisu matches case names by text, ignoring case here, and empty text returns all
            // three cases.
            var spis = wsc.ACSpisu("nájem").Single();
            Assert.Equal("Nájem kanceláří", spis.Nazev);
            Assert.Equal(3, wsc.ACSpisu("").Count());

            var eml = Encoding.UTF8.GetBytes("From: a@b.cz\r\nSubject: Výpověď\r\n\r\nText");
            // CreateEmail stores the raw message bytes as a document in the chosen case, named
            // after the subject with ".eml" appended.
            var idDoc = wsc.CreateEmail(DateTime.Now, "a@b.cz", "A", "novak", "Výpověď", "Text", true, false, spis.Id, eml);
            var doc = wsc.Dokumenty(2, spis.Id, 0).Single(d => d.IdDoc == idDoc);
            Assert.Equal("Výpověď.eml", doc.NazevPrip);
            Assert.Equal(eml, Ss.DeserializeFromString<byte[]>(wsc.GetVerzeBin(doc.IdVer).SObsah));
        }

        [Fact]
        public void TimesheetLinkCarriesRangeAndDocument()
        {
            // The file path for version 5001 lets the server find the case and document. The link
            // then carries both ids along with the range as UTC times ending in Z.
            var link = wsc.NovyTSLink(new DateTime(2025, 1, 6, 8, 0, 0, DateTimeKind.Utc), new DateTime(2025, 1, 6, 9, 30, 0, DateTimeKind.Utc),
                DocPathHelper.GetFilePathUpTo260(DocPathHelper.GetDirPathProOtevreniAVerzi(5001), "poznamky.txt"));
            Assert.StartsWith(srv.Url, link);
            Assert.Contains("od=2025-01-06T08:00:00Z", link);
            Assert.Contains("do=2025-01-06T09:30:00Z", link);
            Assert.Contains("idSpi=10", link);
            Assert.Contains("idDok=1000", link);
        }

        [Fact]
        public void ConversionRunThroughAndEnded()
        {
            // This registers a certificate pair that KonverzeSeznamCert then lists for job 1, with
            // the commercial timestamp setting kept.
            wsc.KonverzeVybCert("CA", "Kval CN", "KVTP", "Kom CN", "KOTP", "cp", "heslo");
            var par = wsc.KonverzeSeznamCert(1).Certifikaty.Single();
            Assert.Equal("KOTP", par.KomercniTP);
            Assert.Equal(UrlPozadavekKonverze.Prikazy.Konec, wsc.KonverzeStart(1).Prikaz);
            wsc.KonverzeNastavCertSkupiny(1, par.IdKonverzeCertifikat);

            // The query reports that job 1's document still needs converting and gives its name.
            // The job stays at Konec until the PDF is handed in.
            var dotaz = wsc.KonverzeDotazPrevodDoPdf(1);
            Assert.False(dotaz.NeniTrebaPrevadet);
            Assert.Equal("navrh.txt", dotaz.NazevPrip);
            Assert.Equal(UrlPozadavekKonverze.Prikazy.Konec, wsc.KonverzeStart(1).Prikaz);
            var pdf = Encoding.ASCII.GetBytes("%PDF-1.4 navrh");
            wsc.KonverzeDokoncenPrevodDoPdf(1, pdf);

            var start = wsc.KonverzeStart(1);
            Assert.Equal(UrlPozadavekKonverze.Prikazy.Request, start.Prikaz);
            Assert.StartsWith("http://localhost/konverze", start.Url);
            Assert.Equal("KOTP", start.KomercniTP);
            // The body to post is the PDF delivered a step earlier.
            Assert.Equal(pdf, Ss.DeserializeFromString<byte[]>(start.SPostObsah));

            var odpoved = Encoding.ASCII.GetBytes("%PDF-1.4 konvertovano");
            var cookies = new List<NazevHodnota> { new NazevHodnota { Nazev = "sid", Hodnota = "42" } };
            // A 200 response moves the job to KonverzeLE and passes back the cookies the client
            // received.
            var dalsi = wsc.KonverzeDo(1, HttpStatusCode.OK, cookies, new List<NazevHodnota>(), odpoved);
            Assert.Equal(UrlPozadavekKonverze.Prikazy.KonverzeLE, dalsi.Prikaz);
            Assert.Equal("42", dalsi.Cookies.Single(c => c.Nazev == "sid").Hodnota);

            // The preparation returns the qualified timestamp setting, the converted PDF and XML
            // that includes the hash of that PDF. Finishing it ends the job.
            var le = wsc.KonverzeLE_Priprav(1);
            Assert.Equal("KVTP", le.KvalifikovanyTP);
            Assert.Equal(odpoved, Ss.DeserializeFromString<byte[]>(le.SPdf));
            Assert.Contains(VerzeDokHash.VratStringHash(odpoved), le.Xml);
            wsc.KonverzeLE_Dokonci(1, le.Xml, odpoved);
            Assert.Equal(UrlPozadavekKonverze.Prikazy.Konec, wsc.KonverzeStart(1).Prikaz);

            wsc.KonverzeNastavCertSkupiny(2, par.IdKonverzeCertifikat);
            wsc.KonverzeDokoncenPrevodDoPdf(2, pdf);
            // For job 2, a 500 response answers Konec but does not close the job, since
            // KonverzeStart still asks for the request. Only KonverzeNelze ends it.
            Assert.Equal(UrlPozadavekKonverze.Prikazy.Konec, wsc.KonverzeDo(2, HttpStatusCode.InternalServerError, cookies, cookies, null).Prikaz);
            Assert.Equal(UrlPozadavekKonverze.Prikazy.Request, wsc.KonverzeStart(2).Prikaz);
            wsc.KonverzeNelze(2, "certifikát vypršel");
            Assert.Equal(UrlPozadavekKonverze.Prikazy.Konec, wsc.KonverzeStart(2).Prikaz);
            wsc.PdfPodepsat_Konec(1001);
            // An unknown job id throws.
            Assert.Throws<ApplicationException>(() => wsc.KonverzeChyba(99, "x"));
        }

        [Fact]
        public void LogReachesTheServer()
        {
            // The test waits before reading, giving the log line time to reach the server. It
            // reads Output under the same lock the server side uses.
            srv.Client("spatne").Log(LogLevel.Warn, "zkouška logu");
            System.Threading.Thread.Sleep(200);
            lock (srv.Output)
                Assert.Contains("Warn novak: zkouška logu", srv.Output.ToString());
        }
    }
}
