/*
 * Tests shared rules with no server: building wsdd: links, the text form of folder and source
 * descriptors, and the issues raised while copying, moving or deleting. Each CopyMoveIssue and
 * DeleteIssue factory fixes a kind, a state and an ordered list of option ids. The Eq methods
 * match an issue against a source or folder together with a kind.
 */
using System;
using System.Linq;
using WebSpis.D2;
using WebSpis.D2.Doc;
using WebSpis.Data;
using Xunit;

namespace OfficeCommon.Tests
{
    public class WsddLinkTests
    {
        [Fact]
        public void OpenLinkIsEncodedForNewHelpersAndPlainForOld()
        {
            // From VER_JSVENC_PARAMS on, the parameters travel as one JSV-encoded field with no
            // commas. The Url gets "/Kom/WSDD" appended, and commas in the name become spaces
            // before the extension is added, so "a,b" and "docx" give "a b.docx".
            var link = WSDDBase.VratWSDDOdkazOtevrit(WSDDBase.VER_JSVENC_PARAMS, "https", "srv", 443, "/ws", "jan", 7, "a,b", "docx", true, false);
            Assert.StartsWith("wsdd:o,", link);
            var field = link.Substring("wsdd:o,".Length);
            Assert.DoesNotContain(",", field);
            var p = Jsv.Decode<WSDDFnOtevriParams>(field);
            Assert.Equal("https://srv:443/ws/Kom/WSDD", p.Url);
            Assert.Equal("jan", p.Login);
            Assert.Equal(7, p.UdDaId);
            Assert.Equal("a b.docx", p.DocNamePrip);
            Assert.True(p.PosledniVerze);
            Assert.False(p.ChceHodnoty);

            // Older helper versions get plain comma-separated fields, so the name must still have
            // its commas replaced or it would split into extra fields.
            var old = WSDDBase.VratWSDDOdkazOtevrit(new Version("3.0.0.6941"), "https", "srv", 443, "/ws", "jan", 7, "a,b", "docx", true, false);
            Assert.Equal("wsdd:o,https://srv:443/ws,jan,7,a b.docx,True,False", old);
        }

        [Fact]
        public void ConversionLinkCarriesTheQualifiedCertificateFlag()
        {
            // With an empty path, BaseUrl is just scheme, host and port. The bool becomes
            // KvalifikovanyMusiBytNaKlicence and the ids pass through in order.
            var link = WSDDBase.VratWSDDOdkazKonverze("http", "srv", 80, "", "jan", "H", "TP", true, new[] { 3, 5 });
            var p = Jsv.Decode<WSDDFnKonverzeParams>(link.Substring("wsdd:konv,".Length));
            Assert.True(p.KvalifikovanyMusiBytNaKlicence);
            Assert.Equal(new[] { 3, 5 }, p.Ids);
            Assert.Equal("http://srv:80", p.BaseUrl);
        }
    }

    public class SourceInfoTests
    {
        [Fact]
        public void FldrInfoGoesToTextAndBack()
        {
            // The text form is type and id joined by an underscore. Parse rejects a type outside
            // FldrInfo.Typy, such as Doc, and an id that is not a number.
            var fi = new FldrInfo(FldrInfo.Typy.Spi, 42);
            Assert.Equal("Spi_42", fi.ToString());
            var back = FldrInfo.Parse(fi.ToString());
            Assert.Equal(FldrInfo.Typy.Spi, back.Typ);
            Assert.Equal(42, back.Id);
            Assert.ThrowsAny<Exception>(() => FldrInfo.Parse("Doc_1"));
            Assert.ThrowsAny<Exception>(() => FldrInfo.Parse("Kli_x"));
        }

        [Fact]
        public void DocAndUploadAreDocumentsTheRestFolders()
        {
            // Doc and Upload count as documents, while Slozka, Kli and Spi count as folders.
            Assert.True(new SrcInfo { Typ = SrcInfo.Typy.Doc }.JeDokument);
            Assert.True(new SrcInfo { Typ = SrcInfo.Typy.Upload }.JeDokument);
            foreach (var t in new[] { SrcInfo.Typy.Slozka, SrcInfo.Typy.Kli, SrcInfo.Typy.Spi })
                Assert.True(new SrcInfo { Typ = t }.JeSlozka);

            var si = SrcInfo.FromFldrInfo(new FldrInfo(FldrInfo.Typy.Kli, 9));
            Assert.Equal(SrcInfo.Typy.Kli, si.Typ);
            Assert.Equal(9, si.Id);
            // PastedToFromFldrInfo records the target folder's type and id without changing the
            // source's own type and id.
            si.PastedToFromFldrInfo(new FldrInfo(FldrInfo.Typy.Slozka, 11));
            Assert.Equal(SrcInfo.Typy.Slozka, si.PastedToTyp);
            Assert.Equal(11, si.PastedToId);
        }
    }

    public class IssueTests
    {
        /// <summary>
        /// Option ids are taken in the order offered, so the asserts below also check that order.
        /// </summary>
        static int[] Ids(BLIssue i) => i.Moznosti.Select(m => m.Id).ToArray();

        [Fact]
        public void CopyMoveFactoriesOfferTheirOptions()
        {
            var src = new SrcInfo { Typ = SrcInfo.Typy.Doc, Id = 5 };
            // An oversized document offers only skip, and adds overwrite when the last argument is
            // true.
            Assert.Equal(new[] { CopyMoveIssue.MOZNOST_PRESKOCIT }, Ids(CopyMoveIssue.DokumentJeVetsiNezLimit(src, "p", 10, false)));
            Assert.Equal(new[] { CopyMoveIssue.MOZNOST_PRESKOCIT, CopyMoveIssue.MOZNOST_PREPSAT }, Ids(CopyMoveIssue.DokumentJeVetsiNezLimit(src, "p", 10, true)));
            // Moving a client or case folder is a question offering skip or moving the content
            // while keeping the folder.
            var fldr = CopyMoveIssue.MoveZdrojJeSlozkaKlientaNeboSpisu(new FldrInfo(FldrInfo.Typy.Kli, 1), "K");
            Assert.Equal(BLIssue.Stavy.Dotaz, fldr.Stav);
            Assert.Equal(new[] { CopyMoveIssue.MOZNOST_PRESKOCIT, CopyMoveIssue.MOZNOST_PRESUNOT_OBSAH_SLOZKU_PONECHAT }, Ids(fldr));
            Assert.Equal(CopyMoveIssue.Druhy.MoveZdrojJeSlozkaKlientaNeboSpisu, fldr.Druh);
        }

        [Fact]
        public void CopyMoveMatchingByFolderAndBySource()
        {
            var src = new SrcInfo { Typ = SrcInfo.Typy.Doc, Id = 5 };
            var exists = CopyMoveIssue.JizExistuje(src, "p");
            // EqSrcZdroje matches only when both the kind and the source's type and id are equal.
            // A null source does not match an issue that has one.
            Assert.True(exists.EqSrcZdroje(new SrcInfo { Typ = SrcInfo.Typy.Doc, Id = 5 }, CopyMoveIssue.Druhy.JizExistuje));
            Assert.False(exists.EqSrcZdroje(new SrcInfo { Typ = SrcInfo.Typy.Upload, Id = 5 }, CopyMoveIssue.Druhy.JizExistuje));
            Assert.False(exists.EqSrcZdroje(src, CopyMoveIssue.Druhy.CilovyDokumentJeOtevreny));
            Assert.False(exists.EqSrcZdroje(null, CopyMoveIssue.Druhy.JizExistuje));

            var limit = CopyMoveIssue.DokumentJeVetsiNezLimitKlienta(100, "1 MB", false);
            // The client limit issue has no source, so it matches a null source and not a given
            // one.
            Assert.True(limit.EqSrcZdroje(null, CopyMoveIssue.Druhy.DokumentJeVetsiNezLimitKlienta));
            Assert.False(limit.EqSrcZdroje(src, CopyMoveIssue.Druhy.DokumentJeVetsiNezLimitKlienta));

            var sub = CopyMoveIssue.CilJePodslozkouSlozkyZdroje(new FldrInfo(FldrInfo.Typy.Slozka, 3), "S");
            // EqFldrZdrojeADruh compares folder type, id and kind, and an issue built from a
            // document source never matches a folder.
            Assert.True(sub.EqFldrZdrojeADruh(new FldrInfo(FldrInfo.Typy.Slozka, 3), CopyMoveIssue.Druhy.CilJePodslozkouSlozkyZdroje));
            Assert.False(sub.EqFldrZdrojeADruh(new FldrInfo(FldrInfo.Typy.Spi, 3), CopyMoveIssue.Druhy.CilJePodslozkouSlozkyZdroje));
            Assert.False(exists.EqFldrZdrojeADruh(new FldrInfo(FldrInfo.Typy.Slozka, 3), CopyMoveIssue.Druhy.JizExistuje));
        }

        [Fact]
        public void DeleteFactoriesAndMatching()
        {
            var q = DeleteIssue.DotazSmazat();
            Assert.Equal(BLIssue.Stavy.Dotaz, q.Stav);
            // The plain delete question offers delete-anyway first and skip second, the reverse of
            // the order for an open document.
            Assert.Equal(new[] { DeleteIssue.MOZNOST_PRESTO_SMAZAT, DeleteIssue.MOZNOST_PRESKOCIT }, Ids(q));

            var kli = DeleteIssue.SlozkuKlientaNeboSpisuNelze(new FldrInfo(FldrInfo.Typy.Kli, 2), "K");
            // Deleting a client or case folder is refused, yet still offers deleting its content
            // while keeping the folder.
            Assert.Equal(BLIssue.Stavy.Nelze, kli.Stav);
            Assert.Equal(new[] { DeleteIssue.MOZNOST_PRESKOCIT, DeleteIssue.MOZNOST_SMAZAT_OBSAH_SLOZKU_PONECHAT }, Ids(kli));
            Assert.True(kli.EqFldrZdrojeADruh(new FldrInfo(FldrInfo.Typy.Kli, 2), DeleteIssue.Druhy.SlozkuKlientaNeboSpisuNelze));
            Assert.False(kli.EqFldrZdrojeADruh(new FldrInfo(FldrInfo.Typy.Kli, 3), DeleteIssue.Druhy.SlozkuKlientaNeboSpisuNelze));

            var open = DeleteIssue.DokumentOtevren(new SrcInfo { Typ = SrcInfo.Typy.Doc, Id = 4 }, "d", "jan");
            Assert.Equal(new[] { DeleteIssue.MOZNOST_PRESKOCIT, DeleteIssue.MOZNOST_PRESTO_SMAZAT }, Ids(open));
            Assert.True(open.EqSrcZdroje(new SrcInfo { Typ = SrcInfo.Typy.Doc, Id = 4 }, DeleteIssue.Druhy.DokumentOtevren));
            Assert.False(open.EqSrcZdroje(new SrcInfo { Typ = SrcInfo.Typy.Doc, Id = 4 }, DeleteIssue.Druhy.DokumentNemaPrava));
            // The question was built without a source, so it does not match a document source even
            // with its own kind.
            Assert.False(q.EqSrcZdroje(new SrcInfo { Typ = SrcInfo.Typy.Doc, Id = 4 }, DeleteIssue.Druhy.DotazSmazat));
        }
    }
}
