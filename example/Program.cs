/*
 * Runs the add-in's first steps against a server from the command line. It stores the address,
 * login and password in settings, then reloads them to build a WebSpisClient and logs in. It
 * prints the Slozky tree, uploads one file into the first second-level Slozky row, and lists that
 * row's documents and versions. Last, it prints a WSDD link that opens the new document.
 */
using System;
using System.IO;
using System.Linq;
using OfficeCommon;
using WebSpis.Data;

namespace Example
{
    /* Co doplněk udělá nejdřív: uloží nastavení, přihlásí se, projde složky a uloží dokument.
     * mono Example.exe <adresa serveru> <login> <heslo> <soubor>
     */
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("Použití: mono Example.exe <adresa serveru> <login> <heslo> <soubor>");
                return 1;
            }

            // jako wwLogin: adresa, login a heslo do nastavení
            UserSettings us; MachineSettings ms;
            // The settings are loaded, changed and saved, then loaded again before the client is
            // built, so the client sees only what was persisted.
            SettingsDataAccess.LoadSettings(out us, out ms);
            us.Login = args[1];
            us.Pwd = args[2];
            SettingsDataAccess.SaveUserSettings(us);
            ms.Url = args[0];
            SettingsDataAccess.SaveMachineSettings(ms);

            // jako Update: klient z uloženého nastavení
            SettingsDataAccess.LoadSettings(out us, out ms);
            var wsc = new WebSpisClient(ms.Url, us.Login, PwdHash.Get(us.Pwd), us.CertThumbprint);
            var login = wsc.Login();
            if (!string.IsNullOrEmpty(login.Err))
            {
                Console.WriteLine(login.Err);
                return 2;
            }
            Console.WriteLine("Uživatel: " + login.Jmeno);

            // Slozky(0, 0, 0) gives the top level, and the row ids passed back in narrow it to the
            // next level. Three nested calls therefore print three indent depths.
            foreach (var kli in wsc.Slozky(0, 0, 0))
            {
                Console.WriteLine(kli.Nazev);
                foreach (var spi in wsc.Slozky(kli.IdKli, 0, 0))
                {
                    Console.WriteLine("  " + spi.Nazev);
                    foreach (var sl in wsc.Slozky(spi.IdKli, spi.IdSpi, 0))
                        Console.WriteLine("    " + sl.Nazev);
                }
            }

            // dokument do prvního spisu prvního klienta
            var spis = wsc.Slozky(wsc.Slozky(0, 0, 0).First().IdKli, 0, 0).First();
            var nazevPrip = Path.GetFileName(args[3]);
            // An empty string means the save is allowed. Any other string is the reason for
            // refusal and is printed as it is.
            var duvod = wsc.MuzeUlozitDoc(spis.IdKli, spis.IdSpi, 0, nazevPrip);
            if (duvod != "")
            {
                Console.WriteLine(duvod);
                return 3;
            }
            var idDoc = wsc.NewDoc(spis.IdKli, spis.IdSpi, 0, nazevPrip, File.ReadAllBytes(args[3]));

            Console.WriteLine("Dokumenty spisu " + spis.Nazev + ":");
            foreach (var d in wsc.Dokumenty(spis.IdKli, spis.IdSpi, 0))
            {
                Console.WriteLine("  " + d.NazevPrip);
                foreach (var v in wsc.Verze(d.IdDoc))
                    Console.WriteLine(string.Format("    verze {0}, {1} B, {2} {3:g}", v.Cislo, v.Velikost, v.ZkrUzivVytv, v.CasVytv));
            }

            // The link is built from the parts of the server URL, with the path's trailing slash
            // removed, and from the file name split in two. For example, report.docx gives report
            // and docx, without the dot.
            var uri = new Uri(ms.Url);
            Console.WriteLine(WSDDBase.VratWSDDOdkazOtevrit(WSDDBase.VER_JSVENC_PARAMS, uri.Scheme, uri.Host, uri.Port, uri.AbsolutePath.TrimEnd('/'), us.Login, idDoc,
                Path.GetFileNameWithoutExtension(nazevPrip), Path.GetExtension(nazevPrip).TrimStart('.'), true, false));
            return 0;
        }
    }
}
