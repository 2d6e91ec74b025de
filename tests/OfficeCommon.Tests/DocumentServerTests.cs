/*
 * Tests the document-server client against the shared AddInServer fixture. They cover signing in,
 * walking from clients through cases and folders down to document versions, and creating documents
 * and versions. They also cover mapping local paths back to ids and fetching dropped items,
 * attachments and law references. xUnit builds one AddInServer for the whole class and passes it
 * to every instance, so all tests in both parts of this partial class see the same server data.
 * Version content comes back as a serialized byte-array string, which Text turns back into
 * readable text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using WebSpis.Tools;
using Xunit;
using Ss = ServiceStack.Text.JsonSerializer;

namespace OfficeCommon.Tests
{
    public partial class DocumentServerTests : IClassFixture<AddInServer>
    {
        /// <summary>
        /// One fixture instance is shared by all tests of the class, so documents created in one
        /// test stay visible to the others.
        /// </summary>
        readonly AddInServer srv;
        readonly WebSpisClient wsc;

        public DocumentServerTests(AddInServer srv)
        {
            this.srv = srv;
            // xUnit creates a new class instance per test, so each test gets its own client, but
            // every client talks to the same server.
            wsc = srv.Client();
        }

        /// <summary>
        /// SObsah carries the file bytes as a ServiceStack JSON string. Deserializing it to byte[]
        /// and decoding as UTF-8 gives back the text, so content saved as "návrh 1" reads back as
        /// "návrh 1".
        /// </summary>
        static string Text(string sObsah) => Encoding.UTF8.GetString(Ss.DeserializeFromString<byte[]>(sObsah));

        [Fact]
        public void SignInRightAndWrong()
        {
            // The default credentials must sign in with no error text, and the response must have
            // AktDoc set.
            var ok = wsc.Login();
            Assert.Null(ok.Err);
            Assert.Equal("Jan Novák", ok.Jmeno);
            Assert.True(ok.AktDoc);

            // A bad login reports failure through Err instead of throwing, while a data call such
            // as Slozky with the same credentials throws ApplicationException.
            var bad = srv.Client("spatne");
            Assert.False(string.IsNullOrEmpty(bad.Login().Err));
            Assert.Throws<ApplicationException>(() => bad.Slozky(0, 0, 0));
        }

        [Fact]
        public void BrowseFromClientsToContent()
        {
            // Slozky lists one level below the given ids. All zeros gives the clients, a client id
            // gives its cases, and client plus case ids give the folders in that case.
            var kli = wsc.Slozky(0, 0, 0).Single(f => f.Nazev == "ACME s.r.o.");
            var spis = wsc.Slozky(kli.IdKli, 0, 0).Single(f => f.Nazev == "Kupní smlouva");
            var navrhy = wsc.Slozky(spis.IdKli, spis.IdSpi, 0).Single(f => f.Nazev == "Návrhy");
            Assert.Equal("Starší", wsc.Slozky(navrhy.IdKli, navrhy.IdSpi, navrhy.IdSl).Single().Nazev);
            // An unknown case id gives an empty list rather than an exception.
            Assert.Empty(wsc.Slozky(kli.IdKli, 999, 0));

            // With folder id 0, Dokumenty lists the documents stored directly in the case.
            var doc = wsc.Dokumenty(spis.IdKli, spis.IdSpi, 0).Single(d => d.NazevPrip == "poznamky.txt");
            Assert.Equal(2, doc.PoslVerze);
            var verze = wsc.Verze(doc.IdDoc).ToList();
            Assert.Equal(new[] { 1, 2 }, verze.Select(v => v.Cislo));
            // A document's IdVer points at its latest version, so reading it returns the second
            // text while verze[0] still returns the first.
            Assert.Equal(doc.IdVer, verze.Last().IdVer);
            Assert.Equal("Druhá verze poznámek.", Text(wsc.GetVerzeBin(doc.IdVer).SObsah));
            Assert.Equal("První verze poznámek.", Text(wsc.GetVerzeBin(verze[0].IdVer).SObsah));
        }

        [Fact]
        public void SaveNewDocumentAndVersions()
        {
            var obsah = Encoding.UTF8.GetBytes("návrh 1");
            // MuzeUlozitDoc returns an empty string when saving is allowed and a reason text
            // otherwise. After NewDoc, the same name in the same place is refused, and so is the
            // unknown case 99.
            Assert.Equal("", wsc.MuzeUlozitDoc(1, 11, 0, "ulozeni.txt"));
            var idDoc = wsc.NewDoc(1, 11, 0, "ulozeni.txt", obsah);
            var doc = wsc.Dokumenty(1, 11, 0).Single(d => d.IdDoc == idDoc);
            Assert.Equal("návrh 1", Text(wsc.GetVerzeBin(doc.IdVer).SObsah));
            Assert.NotEqual("", wsc.MuzeUlozitDoc(1, 11, 0, "ulozeni.txt"));
            Assert.NotEqual("", wsc.MuzeUlozitDoc(1, 99, 0, "jiny.txt"));
            Assert.Throws<ApplicationException>(() => wsc.NewDoc(1, 11, 0, "ulozeni.txt", obsah));

            // Recording an open event for a version fills PosledniOtevreni in that version's info.
            wsc.ZapisUdalostOtevreni(doc.IdVer, "/tmp/o_" + doc.IdVer);
            Assert.NotNull(wsc.GetVerzeInfo(doc.IdVer).PosledniOtevreni);

            var zmena = Encoding.UTF8.GetBytes("návrh 1, opravený");
            // UlozeniVerze overwrites the existing version. The later call with the fourth
            // argument false leaves the stored hash at the earlier content's hash.
            wsc.UlozeniVerze(doc.IdVer, "", true, true, zmena);
            Assert.Equal("návrh 1, opravený", Text(wsc.GetVerzeBin(doc.IdVer).SObsah));
            Assert.Equal(VerzeDokHash.VratStringHash(zmena), wsc.GetVerzeInfo(doc.IdVer).Hash);
            wsc.UlozeniVerze(doc.IdVer, "", true, false, obsah);
            Assert.Equal(VerzeDokHash.VratStringHash(zmena), wsc.GetVerzeInfo(doc.IdVer).Hash);

            // UlozeniNoveVerze adds version 2 with the given creation time, and the document's
            // IdVer then moves to the new version.
            var nova = wsc.UlozeniNoveVerze(doc.IdVer, "", new DateTime(2025, 1, 2, 3, 4, 5, DateTimeKind.Utc), obsah);
            Assert.Equal(2, nova.CisloVerze);
            Assert.Equal(new DateTime(2025, 1, 2, 3, 4, 5, DateTimeKind.Utc), wsc.GetVerzeInfo(nova.IdVerze).CasVytv.ToUniversalTime());
            Assert.Equal(nova.IdVerze, wsc.Dokumenty(1, 11, 0).Single(d => d.IdDoc == idDoc).IdVer);
            // An unknown version id returns info with Id 0 instead of throwing.
            Assert.Equal(0, wsc.GetVerzeInfo(987654).Id);
        }

        [Fact]
        public void DocumentFromPath()
        {
            // The path is built by the same helpers used when opening version 5002. It resolves
            // back to client 1, case 10, folder 100, document 1001.
            var path = DocPathHelper.GetFilePathUpTo260(DocPathHelper.GetDirPathProOtevreniAVerzi(5002), "navrh.txt");
            var r = wsc.KlientSpisSlozkaDokumentZCesty(path);
            Assert.Equal(new[] { 1, 10, 100, 1001 }, new[] { r.IdKli, r.IdSpi, r.IdSl, r.IdDok });

            // Once client 2 has an external folder registered, any file under it resolves to that
            // client with all other ids 0. A path outside every known folder gives IdKli 0.
            wsc.UlozeniExterniSlozkyDok(2, "/srv/klienti/Beta");
            r = wsc.KlientSpisSlozkaDokumentZCesty("/srv/klienti/Beta/smlouva.docx");
            Assert.Equal(new[] { 2, 0, 0, 0 }, new[] { r.IdKli, r.IdSpi, r.IdSl, r.IdDok });
            r = wsc.KlientSpisSlozkaDokumentZCesty("/srv/jinde/smlouva.docx");
            Assert.Equal(0, r.IdKli);
        }

        [Fact]
        public void DocumentsFromTheWebPage()
        {
            var up = wsc.GetUpustenyDokument("div-1");
            Assert.Equal("upusteny.txt", up.NazevPrip);
            Assert.Equal("Dokument upuštěný na stránce.", Text(up.SObsah));
            var pril = wsc.GetPrilDZBin(7, 1);
            Assert.Equal("priloha.txt", pril.NazevPrip);
            Assert.Equal("Vyúčtování.", Text(pril.SObsah));
            // Attachment 1 of item 7 exists, while asking for a second attachment throws.
            Assert.Throws<ApplicationException>(() => wsc.GetPrilDZBin(7, 2));

            // The first reference is split across two runs, so the server must join run text
            // within a paragraph before it can match section, law number and year.
            byte[] docx;
            using (var ms = new MemoryStream())
            {
                using (var doc = WordprocessingDocument.Create(ms, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                {
                    doc.AddMainDocumentPart().Document = new Document(new Body(
                        new Paragraph(new Run(new Text("Podle § 2079 ")), new Run(new Text("zákona č. 89/2012 Sb. kupující"))),
                        new Paragraph(new Run(new Text("a § 3 zákona č. 40/2009 Sb.")))));
                }
                // The array is read only after the WordprocessingDocument is disposed, because
                // disposal is what writes the package into the stream.
                docx = ms.ToArray();
            }
            var idDoc = wsc.NewDoc(1, 10, 102, "odkazy.docx", docx);
            var odkazy = wsc.OdkazyNaZakony(idDoc).ToList();
            Assert.Equal(new[] { "2079 89/2012", "3 40/2009" }, odkazy.Select(o => o.Paragraf + " " + o.Zakon + "/" + o.Rok));
            // Each found reference must link to the law collection with a year/number pair taken
            // from its own Rok and Zakon.
            Assert.All(odkazy, o => Assert.Contains(o.Rok + "/" + o.Zakon, o.LinkSbirka));
        }
    }
}
