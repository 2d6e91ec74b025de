// Stand-in for the WebSpis document server, written from WebSpisClient's calls: only the
// api/AddIn2/... routes that the client calls, doing the work on the in-memory state of Store.cs
// (seeded from data.json, or the file that --data names). Start it on this machine only, e.g.
//   dotnet run --project stubs/AddInServer -- --urls http://127.0.0.1:5080
using System.Text;
using AddInServer;
using ServiceStack;
using WebSpis.Api;
using Ss = ServiceStack.Text.JsonSerializer;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
builder.Logging.ClearProviders();
var app = builder.Build();
var store = Store.Load(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));

// Query first, then the form of a POST; names are matched ignoring case, as the client mixes them.
static string P(HttpRequest r, string n) => r.Query.ContainsKey(n) ? r.Query[n].ToString() : r.HasFormContentType ? r.Form[n].ToString() : null;
static int I(HttpRequest r, string n) => int.Parse(P(r, n));
static byte[] Bin(HttpRequest r, string n) => Ss.DeserializeFromString<byte[]>(P(r, n));
static string SBin(byte[] b) => Ss.SerializeToString(b);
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
    return Results.Json(new VerzeBinResp { NazevPrip = store.Dokumenty.First(d => d.Id == v.IdDoc).NazevPrip, SObsah = SBin(v.Obsah) });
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
    var v = store.NovaVerze(Ver(r, "IdOldVer"), Bin(r, "SObsah"), u.Login, Ss.DeserializeFromString<DateTime>(P(r, "SCasVytv")).ToUniversalTime(), P(r, "LokSlozka"));
    return Results.Json(new UlozeniNoveVerzeResp { IdVerze = v.Id, CisloVerze = v.Cislo });
});

// Paths
Route("GET", "KlientSpisSlozkaDokumentZCesty", (r, u) => Results.Json(store.ZCesty(Encoding.UTF8.GetString(P(r, "docPath").FromBase64UrlSafe()))));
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

app.Run();
