// Stand-in for the WebSpis document server, written from WebSpisClient's calls: only the
// api/AddIn2/... routes that the client calls, doing the work on the in-memory state of Store.cs
// (seeded from data.json, or the file that --data names). Start it on this machine only, e.g.
//   dotnet run --project stubs/AddInServer -- --urls http://127.0.0.1:5080
using System.Net;
using System.Text;
using System.Xml.Linq;
using AddInServer;
using ServiceStack;
using WebSpis.Api;
using WebSpis.Tools;
using Ss = ServiceStack.Text.JsonSerializer;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.Converters.Add(new System.Text.Json.Serialization.JsonStringEnumConverter());
});
builder.Logging.ClearProviders();
var app = builder.Build();
var store = Store.Load(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));

// Query first, then the form of a POST; names are matched ignoring case, as the client mixes them.
static string P(HttpRequest r, string n) => r.Query.ContainsKey(n) ? r.Query[n].ToString() : r.HasFormContentType ? r.Form[n].ToString() : null;
static int I(HttpRequest r, string n) => int.Parse(P(r, n));
static byte[] Bin(HttpRequest r, string n) => Ss.DeserializeFromString<byte[]>(P(r, n));
static string SBin(byte[] b) => Ss.SerializeToString(b);
// the document path, which the client sends in base64 for URL
static string Cesta(HttpRequest r) => Encoding.UTF8.GetString(P(r, "docPath").FromBase64UrlSafe());
Verze Ver(HttpRequest r, string n) => store.Verze.First(v => v.Id == I(r, n));

// Every route but Log and the add-in download checks the login; an id that isn't there is a 404.
void Route(string method, string name, Func<HttpRequest, Uzivatel, IResult> h, bool prihlaseni = true) =>
    app.MapMethods("/api/AddIn2/" + name, new[] { method }, async (HttpContext c) =>
    {
        if (c.Request.HasFormContentType)
            await c.Request.ReadFormAsync();
        lock (store)
        {
            var u = store.Prihlas(P(c.Request, "login"), P(c.Request, "pwdHash"), P(c.Request, "thumbprint"));
            if (prihlaseni && u == null)
                return Results.Unauthorized();
            try { return h(c.Request, u); }
            catch (Exception e) when (e is InvalidOperationException || e is KeyNotFoundException) { return Results.NotFound(); }
        }
    });

app.MapGet("/", () => "WebSpis AddIn2 stand-in");

Route("GET", "Login", (r, u) => Results.Json(u == null
    ? new AddInLoginResp { Err = "Neplatné přihlašovací jméno nebo heslo." }
    : new AddInLoginResp { Jmeno = u.Jmeno, AktDoc = u.AktDoc }), prihlaseni: false);

// Browsing
Route("GET", "Slozky", (r, u) => Results.Json(store.VratSlozky(I(r, "idKli"), I(r, "idSpi"), I(r, "idSlozky")).ToList()));
Route("GET", "Dokumenty", (r, u) => Results.Json(store.VratDokumenty(I(r, "idKli"), I(r, "idSpi"), I(r, "idSlozky")).ToList()));
Route("GET", "Verze", (r, u) => Results.Json(store.VratVerze(I(r, "idDoc")).ToList()));
Route("GET", "GetVerzeBin", (r, u) =>
{
    var v = Ver(r, "idVer");
    return Results.Json(new VerzeBinResp { NazevPrip = store.Dok(v.IdDoc).NazevPrip, SObsah = SBin(v.Obsah) });
});
Route("GET", "GetVerzeInfo", (r, u) => Results.Json(store.VratVerzeInfo(I(r, "idVer"))));

// Saving
Route("GET", "MuzeUlozitDoc", (r, u) => Results.Json(store.MuzeUlozitDoc(I(r, "idKli"), I(r, "idSpi"), I(r, "idSl"), P(r, "nazevPrip"))));
Route("POST", "NewDoc", (r, u) =>
{
    var duvod = store.MuzeUlozitDoc(I(r, "IdKli"), I(r, "IdSpi"), I(r, "IdSl"), P(r, "NazevPrip"));
    if (duvod != "")
        return Results.Conflict(duvod);
    return Results.Json(store.NovyDokument(I(r, "IdKli"), I(r, "IdSpi"), I(r, "IdSl"), P(r, "NazevPrip"), Bin(r, "SObsah"), u.Login, DateTime.UtcNow).Id);
});
Route("GET", "ZapisUdalostOtevreni", (r, u) =>
{
    var v = Ver(r, "idVer");
    v.PosledniOtevreni = DateTime.UtcNow;
    v.LokSlozka = P(r, "lokSlozka");
    return Results.NoContent();
});
Route("POST", "UlozeniVerze", (r, u) =>
{
    var v = Ver(r, "IdVer");
    if (bool.Parse(P(r, "BylaZmena")))
    {
        v.Obsah = Bin(r, "SObsah");
        v.CasZmeny = DateTime.UtcNow;
        v.UzivZmeny = u.Login;
    }
    return Results.NoContent();
});
Route("POST", "UlozeniNoveVerze", (r, u) =>
{
    var v = store.NovaVerze(Ver(r, "IdOldVer"), Bin(r, "SObsah"), u.Login, Cas(r, "SCasVytv"), P(r, "LokSlozka"));
    return Results.Json(new UlozeniNoveVerzeResp { IdVerze = v.Id, CisloVerze = v.Cislo });
});

// Paths
Route("GET", "KlientSpisSlozkaDokumentZCesty", (r, u) => Results.Json(store.ZCesty(Cesta(r))));
Route("GET", "UlozeniExterniSlozkyDok", (r, u) =>
{
    store.Klienti.First(k => k.Id == I(r, "idKli")).ExterniSlozka = P(r, "slozka");
    return Results.NoContent();
});

// Documents from the web page
Route("GET", "GetUpustenyDokument", (r, u) =>
{
    var s = store.UpusteneDokumenty[P(r, "divId")];
    return Results.Json(new UpustenyDokumentResp { NazevPrip = s.NazevPrip, SObsah = SBin(s.Obsah) });
});
Route("GET", "GetPrilDZBin", (r, u) =>
{
    var s = store.DatoveZpravy.First(z => z.Id == I(r, "idDME")).Prilohy.ElementAtOrDefault(I(r, "ixPril"));
    return s == null ? Results.NotFound() : Results.Json(new PrilDZBinResp { NazevPrip = s.NazevPrip, SObsah = SBin(s.Obsah) });
});
Route("GET", "OdkazyNaZakony", (r, u) => Results.Json(store.OdkazyNaZakony(I(r, "idDoc"))));

// Calendar
static DateTime Cas(HttpRequest r, string n) => Ss.DeserializeFromString<DateTime>(P(r, n)).ToUniversalTime();
Route("GET", "Kal", (r, u) =>
{
    DateTime od = Cas(r, "sdOd"), @do = Cas(r, "sdDo");
    return Results.Json(store.Kalendar.Where(k => k.Login == u.Login && k.CasOd < @do && k.CasDo > od).ToList<AddInKalResp>());
});
Udalost Termin(HttpRequest r, Uzivatel u) => store.Kalendar.First(k => k.Login == u.Login && k.Id == I(r, "id"));
Route("GET", "One", (r, u) => Results.Json<AddInKalResp>(Termin(r, u)));
Route("GET", "CreateKalendar", (r, u) =>
    Results.Json(store.NovaSchuzka(u.Login, Cas(r, "sdOd"), Cas(r, "sdDo"), P(r, "predmet"), P(r, "popis"), P(r, "misto"), I(r, "spis")).Id));
Route("GET", "EditTermLink", (r, u) => Results.Json(P(r, "baseUrl") + "Kalendar/Udalost/" + Termin(r, u).Id));

// E-mail
Route("GET", "ACSpisu", (r, u) =>
    Results.Json(store.Spisy.Where(s => s.Nazev.Contains(P(r, "query"), StringComparison.CurrentCultureIgnoreCase)).Select(s => new AddInACResp { Id = s.Id, Nazev = s.Nazev }).ToList()));
Route("POST", "Post", (r, u) => Results.Json(store.NovyEmail(I(r, "Spis"), P(r, "Predmet"), Bin(r, "SObsah"), u.Login, Cas(r, "SDatum")).Id));

// Timesheet
Route("GET", "NovyTSLink", (r, u) =>
{
    var d = store.ZCesty(Cesta(r));
    return Results.Json(string.Format("{0}Casovky/Novy?od={1:yyyy-MM-ddTHH:mm:ssZ}&do={2:yyyy-MM-ddTHH:mm:ssZ}&idKli={3}&idSpi={4}&idDok={5}",
        P(r, "baseUrl"), Cas(r, "sdOd"), Cas(r, "sdDo"), d.IdKli, d.IdSpi, d.IdDok));
});

// Authorised conversion
Konverze Konv(HttpRequest r, string n) => store.Konverze.First(k => k.Id == I(r, n));
Route("GET", "KonverzeSeznamCert", (r, u) =>
{
    var resp = new KonverzeSeznamCertResp();
    resp.Certifikaty.AddRange(store.CertPary.Where(c => c.Login == u.Login).Select(c => new KonverzeSeznamCertResp.CertInfo
    {
        IdKonverzeCertifikat = c.IdKonverzeCertifikat, KomercniCN = c.KomercniCN, KomercniTP = c.KomercniTP, KvalifikovanyCN = c.KvalifikovanyCN, KvalifikovanyTP = c.KvalifikovanyTP,
    }));
    return Results.Json(resp);
});
Route("GET", "KonverzeVybCert", (r, u) =>
{
    store.CertPary.Add(new CertPar
    {
        IdKonverzeCertifikat = Store.NoveId(store.CertPary, c => c.IdKonverzeCertifikat), Login = u.Login, Vydavatel = P(r, "vydavatel"),
        KvalifikovanyCN = P(r, "kvalifikovanyCN"), KvalifikovanyTP = P(r, "kvalifikovanyTP"), KomercniCN = P(r, "komercniCN"), KomercniTP = P(r, "komercniTP"),
        CpLogin = P(r, "cpLogin"), CpPwd = P(r, "cpPwd"),
    });
    return Results.NoContent();
});
Route("GET", "KonverzeNastavCertSkupiny", (r, u) =>
{
    Konv(r, "idKonverze").IdKonverzeCertifikat = store.CertPary.First(c => c.Login == u.Login && c.IdKonverzeCertifikat == I(r, "idKonverzeCertifikat")).IdKonverzeCertifikat;
    return Results.NoContent();
});
Route("GET", "KonverzeDotazPrevodDoPdf", (r, u) =>
{
    var d = store.Dok(Konv(r, "idKonverze").IdDoc);
    return Results.Json(new KonverzeELDotazPrevodDoPdfResp
    {
        NeniTrebaPrevadet = Store.JePdf(d), NazevPrip = d.NazevPrip, SObsah = SBin(store.Posledni(d.Id).Obsah),
    });
});
Route("POST", "KonverzeDokoncenPrevodDoPdf", (r, u) =>
{
    Konv(r, "IdKonverze").Pdf = Bin(r, "SObsah");
    return Results.NoContent();
});
Route("GET", "KonverzeStart", (r, u) =>
{
    var k = Konv(r, "idKonverze");
    var par = store.CertPary.FirstOrDefault(c => c.IdKonverzeCertifikat == k.IdKonverzeCertifikat);
    var pdf = store.PdfKonverze(k);
    if (k.Konec != null || par == null || pdf == null)
        return Results.Json(new UrlPozadavekKonverze { Prikaz = UrlPozadavekKonverze.Prikazy.Konec });
    return Results.Json(new UrlPozadavekKonverze
    {
        Url = store.KonverzeUrl + "?konverze=" + k.Id, Metoda = "POST", SPostObsah = SBin(pdf), PostContentType = "application/pdf", Accept = "application/pdf",
        UserAgent = "WebSpis", SCookies = Ss.SerializeToString(new List<NazevHodnota>()), KomercniCN = par.KomercniCN, KomercniTP = par.KomercniTP,
    });
});
Route("POST", "KonverzeDo", (r, u) =>
{
    var k = Konv(r, "IdKonverze");
    var ok = Enum.Parse<HttpStatusCode>(P(r, "StatusCode")) == HttpStatusCode.OK;
    if (ok)
        k.Odpoved = Bin(r, "SObsah");
    return Results.Json(new UrlPozadavekKonverze
    {
        Prikaz = ok ? UrlPozadavekKonverze.Prikazy.KonverzeLE : UrlPozadavekKonverze.Prikazy.Konec, SCookies = P(r, "SCookies"),
    });
});
Route("GET", "KonverzeLE_Priprav", (r, u) =>
{
    var k = Konv(r, "idKonverze");
    var par = store.CertPary.First(c => c.IdKonverzeCertifikat == k.IdKonverzeCertifikat);
    var xml = new XElement("Konverze", new XAttribute("Id", k.Id), new XElement("HashPdf", VerzeDokHash.VratStringHash(k.Odpoved)));
    return Results.Json(new KonverzeLEDataProPodepsani
    {
        Url = store.KonverzeUrl, KvalifikovanyCN = par.KvalifikovanyCN, KvalifikovanyTP = par.KvalifikovanyTP, SPdf = SBin(k.Odpoved), Xml = xml.ToString(),
    });
});
Route("POST", "KonverzeLE_Dokonci", (r, u) =>
{
    var k = Konv(r, "IdKonverze");
    k.PodepsaneXml = P(r, "Xml");
    k.PodepsanePdf = Bin(r, "SPdf");
    k.Konec = "Dokončeno";
    return Results.NoContent();
});
foreach (var nazev in new[] { "KonverzeChyba", "KonverzeNelze" })
    Route("GET", nazev, (r, u) =>
    {
        Konv(r, "idKonverze").Konec = nazev + ": " + P(r, "popis");
        return Results.NoContent();
    });
Route("GET", "PdfPodepsat_Konec", (r, u) =>
{
    store.PodpisyDokonceny[store.Dok(I(r, "idDoc")).Id] = DateTime.UtcNow;
    return Results.NoContent();
});

Route("GET", "Log", (r, u) =>
{
    Console.WriteLine("{0} {1}: {2}", P(r, "level"), P(r, "login"), P(r, "msg"));
    return Results.NoContent();
}, prihlaseni: false);

// Add-in update
Route("GET", "VerzeOfficeNoLo", (r, u) =>
{
    var v = new Version(store.BalikVerze);
    return Results.Json(new AddInVerzeResp { Major = v.Major, Minor = v.Minor, Build = v.Build, Revision = v.Revision });
}, prihlaseni: false);
Route("GET", "DownloadOfficeNoLo", (r, u) =>
{
    if (new Version(I(r, "major"), I(r, "minor"), I(r, "build"), I(r, "revision")) != new Version(store.BalikVerze))
        return Results.NotFound();
    return Results.Json(Convert.ToBase64String(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, store.BalikSoubor))));
}, prihlaseni: false);

app.Run();
