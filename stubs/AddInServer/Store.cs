// Stand-in for the WebSpis document server: the in-memory state behind the routes in Program.cs,
// loaded from data.json beside the program. Runs on this machine only, for the tests and the example.
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using WebSpis.Api;
using WebSpis.Tools;

namespace AddInServer;

public class Uzivatel { public string Login { get; set; } public string PwdHash { get; set; } public string Thumbprint { get; set; } public string Jmeno { get; set; } public bool AktDoc { get; set; } }
public class Klient { public int Id { get; set; } public string Nazev { get; set; } public string ExterniSlozka { get; set; } }
public class Spis { public int Id { get; set; } public int IdKli { get; set; } public string Nazev { get; set; } }
public class Slozka { public int Id { get; set; } public int IdSpi { get; set; } public int IdNad { get; set; } public string Nazev { get; set; } }
public class Dokument { public int Id { get; set; } public int IdKli { get; set; } public int IdSpi { get; set; } public int IdSl { get; set; } public string NazevPrip { get; set; } }
public class Verze
{
    public int Id { get; set; } public int IdDoc { get; set; } public int Cislo { get; set; } public byte[] Obsah { get; set; }
    public string UzivVytv { get; set; } public DateTime CasVytv { get; set; } public string UzivZmeny { get; set; } public DateTime CasZmeny { get; set; }
    public DateTime? PosledniOtevreni { get; set; } public string LokSlozka { get; set; }
}
public class Soubor { public string NazevPrip { get; set; } public byte[] Obsah { get; set; } }
public class DatovaZprava { public int Id { get; set; } public List<Soubor> Prilohy { get; set; } = new(); }
public class Udalost : AddInKalResp { public string Login { get; set; } }
public class CertPar : KonverzeSeznamCertResp.CertInfo { public string Login { get; set; } public string Vydavatel { get; set; } public string CpLogin { get; set; } public string CpPwd { get; set; } }
public class Konverze
{
    public int Id { get; set; } public int IdDoc { get; set; } public int IdKonverzeCertifikat { get; set; }
    public byte[] Pdf { get; set; } public byte[] Odpoved { get; set; } public string PodepsaneXml { get; set; } public byte[] PodepsanePdf { get; set; }
    public string Konec { get; set; }
}

public class Store
{
    public List<Uzivatel> Uzivatele { get; set; } = new();
    public List<Klient> Klienti { get; set; } = new();
    public List<Spis> Spisy { get; set; } = new();
    public List<Slozka> Slozky { get; set; } = new();
    public List<Dokument> Dokumenty { get; set; } = new();
    public List<Verze> Verze { get; set; } = new();
    public Dictionary<string, Soubor> UpusteneDokumenty { get; set; } = new();
    public List<DatovaZprava> DatoveZpravy { get; set; } = new();
    public List<Udalost> Kalendar { get; set; } = new();
    public List<CertPar> CertPary { get; set; } = new();
    public List<Konverze> Konverze { get; set; } = new();
    public Dictionary<int, DateTime> PodpisyDokonceny { get; set; } = new();
    public string SbirkaUrl { get; set; }
    public string KonverzeUrl { get; set; }
    public string BalikVerze { get; set; }
    public string BalikSoubor { get; set; }

    public static Store Load(string path) =>
        JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } });

    public static int NoveId<T>(IEnumerable<T> l, Func<T, int> id) => l.Select(id).DefaultIfEmpty(0).Max() + 1;

    public Uzivatel Prihlas(string login, string pwdHash, string thumbprint) =>
        Uzivatele.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase) &&
            (!string.IsNullOrEmpty(pwdHash) && string.Equals(u.PwdHash, pwdHash, StringComparison.OrdinalIgnoreCase) ||
             !string.IsNullOrEmpty(thumbprint) && string.Equals(u.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase)));

    public IEnumerable<FldrRow> VratSlozky(int idKli, int idSpi, int idSl)
    {
        if (idKli == 0)
            return Klienti.Select(k => new FldrRow { IdKli = k.Id, Nazev = k.Nazev });
        if (idSpi == 0)
            return Spisy.Where(s => s.IdKli == idKli).Select(s => new FldrRow { IdKli = idKli, IdSpi = s.Id, Nazev = s.Nazev });
        return Slozky.Where(f => f.IdSpi == idSpi && f.IdNad == idSl && Spisy.Any(s => s.Id == idSpi && s.IdKli == idKli))
            .Select(f => new FldrRow { IdKli = idKli, IdSpi = idSpi, IdSl = f.Id, Nazev = f.Nazev });
    }

    public bool MistoExistuje(int idKli, int idSpi, int idSl) =>
        Klienti.Any(k => k.Id == idKli) &&
        (idSpi == 0 ? idSl == 0 : Spisy.Any(s => s.Id == idSpi && s.IdKli == idKli)) &&
        (idSl == 0 || Slozky.Any(f => f.Id == idSl && f.IdSpi == idSpi));

    public IEnumerable<Dokument> DokumentyV(int idKli, int idSpi, int idSl) =>
        Dokumenty.Where(d => d.IdKli == idKli && d.IdSpi == idSpi && d.IdSl == idSl);

    public Dokument Dok(int idDoc) => Dokumenty.First(x => x.Id == idDoc);

    public static bool JePdf(Dokument d) => d.NazevPrip.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);

    public Verze Posledni(int idDoc) => Verze.Where(v => v.IdDoc == idDoc).OrderBy(v => v.Cislo).LastOrDefault();

    public IEnumerable<DocRow> VratDokumenty(int idKli, int idSpi, int idSl) =>
        DokumentyV(idKli, idSpi, idSl).Select(d => { var v = Posledni(d.Id); return new DocRow { IdDoc = d.Id, NazevPrip = d.NazevPrip, IdVer = v.Id, PoslVerze = v.Cislo }; });

    public IEnumerable<VerzeRow> VratVerze(int idDoc)
    {
        var d = Dok(idDoc);
        return Verze.Where(v => v.IdDoc == idDoc).OrderBy(v => v.Cislo).Select(v => new VerzeRow
        {
            IdVer = v.Id, IdDoc = idDoc, NazevPrip = d.NazevPrip, Cislo = v.Cislo, ZkrUzivVytv = v.UzivVytv, CasVytv = v.CasVytv,
            ZkrUzivZmena = v.UzivZmeny, CasZmeny = v.CasZmeny, Velikost = v.Obsah.Length,
        });
    }

    public VerzeInfoResp VratVerzeInfo(int idVer)
    {
        var v = Verze.FirstOrDefault(x => x.Id == idVer);
        if (v == null)
            return new VerzeInfoResp();
        var d = Dok(v.IdDoc);
        return new VerzeInfoResp
        {
            Id = v.Id, NazevPrip = d.NazevPrip, Verze = v.Cislo, CasVytv = v.CasVytv, UzivVytv = v.UzivVytv, CasZmeny = v.CasZmeny,
            UzivZmeny = v.UzivZmeny, Hash = VerzeDokHash.VratStringHash(v.Obsah), Velikost = v.Obsah.Length, PosledniOtevreni = v.PosledniOtevreni,
            Klient = Klienti.FirstOrDefault(k => k.Id == d.IdKli)?.Nazev, Spis = Spisy.FirstOrDefault(s => s.Id == d.IdSpi)?.Nazev,
        };
    }

    public string MuzeUlozitDoc(int idKli, int idSpi, int idSl, string nazevPrip)
    {
        if (!MistoExistuje(idKli, idSpi, idSl))
            return "Cílové místo neexistuje.";
        if (string.IsNullOrWhiteSpace(nazevPrip))
            return "Dokument musí mít název.";
        if (DokumentyV(idKli, idSpi, idSl).Any(d => string.Equals(d.NazevPrip, nazevPrip, StringComparison.OrdinalIgnoreCase)))
            return "Dokument \"" + nazevPrip + "\" v tomto místě již existuje.";
        return "";
    }

    public Dokument NovyDokument(int idKli, int idSpi, int idSl, string nazevPrip, byte[] obsah, string login, DateTime cas)
    {
        var d = new Dokument { Id = NoveId(Dokumenty, x => x.Id), IdKli = idKli, IdSpi = idSpi, IdSl = idSl, NazevPrip = nazevPrip };
        Dokumenty.Add(d);
        Verze.Add(new Verze { Id = NoveId(Verze, x => x.Id), IdDoc = d.Id, Cislo = 1, Obsah = obsah, UzivVytv = login, CasVytv = cas, UzivZmeny = login, CasZmeny = cas });
        return d;
    }

    public Verze NovaVerze(Verze stara, byte[] obsah, string login, DateTime casVytv, string lokSlozka)
    {
        var v = new Verze
        {
            Id = NoveId(Verze, x => x.Id), IdDoc = stara.IdDoc, Cislo = Posledni(stara.IdDoc).Cislo + 1, Obsah = obsah,
            UzivVytv = login, CasVytv = casVytv, UzivZmeny = login, CasZmeny = casVytv, LokSlozka = lokSlozka,
        };
        Verze.Add(v);
        return v;
    }

    // Ids of the version whose o_<id> or v_<id> folder the path passes through, else of the client
    // whose external folder the path starts with.
    public AddInKlientSpisSlozkaDokumentZCestyResp ZCesty(string docPath)
    {
        foreach (var cast in docPath.Split('\\', '/'))
        {
            var m = Regex.Match(cast, @"^[ov]_(\d+)$");
            var v = m.Success ? Verze.FirstOrDefault(x => x.Id == int.Parse(m.Groups[1].Value)) : null;
            if (v != null)
            {
                var d = Dok(v.IdDoc);
                return new AddInKlientSpisSlozkaDokumentZCestyResp { IdKli = d.IdKli, IdSpi = d.IdSpi, IdSl = d.IdSl, IdDok = d.Id };
            }
        }
        var k = Klienti.FirstOrDefault(x => !string.IsNullOrEmpty(x.ExterniSlozka) && docPath.StartsWith(x.ExterniSlozka, StringComparison.OrdinalIgnoreCase));
        return new AddInKlientSpisSlozkaDokumentZCestyResp { IdKli = k?.Id ?? 0 };
    }

    public Udalost NovaSchuzka(string login, DateTime od, DateTime @do, string predmet, string popis, string misto, int idSpi)
    {
        var u = new Udalost
        {
            Id = NoveId(Kalendar, x => x.Id), Login = login, Typ = AddInKalResp.Typy.Schuzka, CasOd = od, CasDo = @do,
            Predmet = predmet, Popis = popis, Misto = misto, Spis = Spisy.FirstOrDefault(s => s.Id == idSpi)?.Nazev,
        };
        Kalendar.Add(u);
        return u;
    }

    public Dokument NovyEmail(int idSpi, string predmet, byte[] obsah, string login, DateTime cas)
    {
        var s = Spisy.First(x => x.Id == idSpi);
        return NovyDokument(s.IdKli, s.Id, 0, predmet + ".eml", obsah, login, cas);
    }

    // The PDF to sign: the converted one, or the document itself when it is a PDF already.
    public byte[] PdfKonverze(Konverze k)
    {
        var d = Dok(k.IdDoc);
        return k.Pdf ?? (JePdf(d) ? Posledni(d.Id).Obsah : null);
    }

    // Statute references "§ <paragraph> ... <number>/<year> Sb." in the text of the document's latest version.
    public IEnumerable<AddInOdkazyNaZakonyResp> OdkazyNaZakony(int idDoc)
    {
        var d = Dok(idDoc);
        var obsah = Posledni(idDoc).Obsah;
        var text = d.NazevPrip.EndsWith(".docx", StringComparison.OrdinalIgnoreCase) ? TextDocx(obsah) : Encoding.UTF8.GetString(obsah);
        return Regex.Matches(text, @"§\s*(\d+)[^§]{0,80}?\b(\d+)\s*/\s*(\d{4})\s*Sb\.")
            .Select(m => new AddInOdkazyNaZakonyResp { Paragraf = int.Parse(m.Groups[1].Value), Zakon = int.Parse(m.Groups[2].Value), Rok = int.Parse(m.Groups[3].Value) })
            .GroupBy(o => (o.Paragraf, o.Zakon, o.Rok)).Select(g => g.First())
            .Select(o => { o.LinkSbirka = SbirkaUrl + o.Rok + "/" + o.Zakon + "#paragraf-" + o.Paragraf; return o; }).ToList();
    }

    // The text of word/document.xml, a line per paragraph.
    static string TextDocx(byte[] docx)
    {
        using var zip = new ZipArchive(new MemoryStream(docx));
        using var s = zip.GetEntry("word/document.xml").Open();
        XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        return string.Join("\n", XDocument.Load(s).Descendants(w + "p").Select(p => string.Concat(p.Descendants(w + "t").Select(t => t.Value))));
    }
}
