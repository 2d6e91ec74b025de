/*
 * Checks the server for a different add-in version and, if there is one, replaces the installed
 * files in place. CheckAndUpdate loads the settings and stops early if updates are disabled, the
 * connection check fails, or the versions match. Otherwise it downloads the package and moves each
 * listed file aside as "<name>.old". It then lets the client unpack the package and finally
 * deletes the .old copies. Any failure while renaming or unpacking restores the .old files before
 * the exception is rethrown. The optional callbacks bracket the work and run only when an update
 * actually starts.
 */
using System;

using System.IO;
using System.Reflection;

namespace OfficeCommon
{
    /// <summary>
    /// Parameterless callbacks passed to CheckAndUpdate: the first runs just before the download,
    /// the second after cleanup.
    /// </summary>
    public delegate void UpdateStart();
    public delegate void UpdateFinish();

    /* 
     * Kontroluje UPDATE přidavku na www serveru
     */
    public static class Update
    {
        // soubory udrzujeme.
        static readonly string[] SOUBORY_TETO_VERZE = new[]
        {
            @"Outlook\BouncyCastle.Crypto.dll",
            @"Outlook\Common.dll",
            @"Outlook\Common.pdb",
            @"Outlook\D2.dll",
            @"Outlook\D2.pdb",
            @"Outlook\DocumentFormat.OpenXml.dll",
            @"Outlook\log4net.config",
            @"Outlook\log4net.dll",
            @"Outlook\Microsoft.Office.Tools.Common.v4.0.Utilities.dll",
            @"Outlook\Microsoft.Office.Tools.Outlook.v4.0.Utilities.dll",
            @"Outlook\MimeKit.dll",
            @"Outlook\OfficeCommon.dll",
            @"Outlook\OfficeCommon.pdb",
            @"Outlook\RestSharp.dll",
            @"Outlook\ServiceStack.Text.dll",
            @"Outlook\System.Buffers.dll",
            @"Outlook\System.Memory.dll",
            @"Outlook\System.Numerics.Vectors.dll",
            @"Outlook\System.Runtime.CompilerServices.Unsafe.dll",
            @"Outlook\WebSpisOutlook.dll",
            @"Outlook\WebSpisOutlook.pdb",
            @"Outlook\WebSpisOutlook.vsto",
            @"Outlook\WebSpisOutlook.dll.manifest",
            @"Outlook\WindowsFormsCalendar.dll",
            @"Word\Common.dll",
            @"Word\Common.pdb",
            @"Word\D2.dll",
            @"Word\D2.pdb",
            @"Word\DocumentFormat.OpenXml.dll",
            @"Word\log4net.config",
            @"Word\log4net.dll",
            @"Word\Microsoft.Office.Tools.Common.v4.0.Utilities.dll",
            @"Word\OfficeCommon.dll",
            @"Word\OfficeCommon.pdb",
            @"Word\RestSharp.dll",
            @"Word\ServiceStack.Text.dll",
            @"Word\System.Buffers.dll",
            @"Word\System.Memory.dll",
            @"Word\System.Numerics.Vectors.dll",
            @"Word\System.Runtime.CompilerServices.Unsafe.dll",
            @"Word\WebSpisWord.dll",
            @"Word\WebSpisWord.pdb",
            @"Word\WebSpisWord.vsto",
            @"Word\WebSpisWord.dll.manifest",
            @"WSDDPH\Common.dll",
            @"WSDDPH\Common.pdb",
            @"WSDDPH\D2.dll",
            @"WSDDPH\D2.pdb",
            @"WSDDPH\DocumentFormat.OpenXml.dll",
            @"WSDDPH\itextsharp.dll",
            @"WSDDPH\log4net.dll",
            @"WSDDPH\MySql.Data.dll",
            @"WSDDPH\OfficeCommon.dll",
            @"WSDDPH\OfficeCommon.pdb",
            @"WSDDPH\osr.ttf",
            @"WSDDPH\RestSharp.dll",
            @"WSDDPH\ServiceStack.Text.dll",
            @"WSDDPH\System.Buffers.dll",
            @"WSDDPH\System.Memory.dll",
            @"WSDDPH\System.Numerics.Vectors.dll",
            @"WSDDPH\System.Runtime.CompilerServices.Unsafe.dll",
            @"WSDDPH\wsddph.exe",
            @"WSDDPH\wsddph.pdb"
            ,
        };


        public static Version CurrentVersion()
        {
            // The version of the executing assembly, this library, is the value compared with the
            // server's version.
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return version;
        }

        /// <summary>
        /// Tato metoda je volaná před každ načtením s/s.
        /// Kontroluje web.zip na serveru
        /// </summary>
        public static void CheckAndUpdate(UpdateStart updateStart, UpdateFinish updateFinish)
        {
            UserSettings uSett;
            MachineSettings mSett;

            SettingsDataAccess.LoadSettings(out uSett, out mSett);

            if (mSett.DoNotUpdate)
                return;

            // The password is passed through PwdHash, so an empty stored password is sent as null.
            var c = new WebSpisClient(mSett.Url, uSett.Login, PwdHash.Get(uSett.Pwd), uSett.CertThumbprint);
            if (!c.ChceckConnection())
                return;

            var serverVer = c.VerzeOffice();
            var clientVer = CurrentVersion();
            // Any difference counts, so a server version lower than the local one also triggers a
            // replacement.
            if (serverVer == clientVer)
                return;

            if (updateStart != null)
                updateStart();

            // stahne zip soubor s novou verzi
            var pathOffice = c.StazeniOffice(serverVer);

            // v tomto adresari je addin.
            var dir = Path.GetDirectoryName(pathOffice);

            // * u WS soboru se přidá .old za název souboru

            // jestlize soubor existuji a je otevrene "zamknute" vyhazuji vyjimku a cely restart
            foreach (var it in SOUBORY_TETO_VERZE)
            {
                // Opening each existing .old file for writing tests for locks before anything is
                // changed; a single locked file aborts the update with OldFileInUseException.
                var aktSoubor = Path.Combine(dir, it + ".old");

                if (File.Exists(aktSoubor))
                {
                    try
                    {
                        using (var f = File.OpenWrite(aktSoubor))
                        {
                            f.Close();
                        }
                    }
                    catch (Exception)
                    {
                        // IOException není dostatečný kvůli různých jazykových verzí
                        throw new OldFileInUseException(aktSoubor);
                    }
                }
            }

            // smazat
            foreach (var it in SOUBORY_TETO_VERZE)
            {
                // Leftover .old files from an earlier run are removed so the renames below do not
                // collide with them, since File.Move throws when the target exists.
                var smazat = Path.Combine(dir, it + ".old");

                if (File.Exists(smazat))
                {
                    try
                    {
                        // A failed deletion here is reported with the same OldFileInUseException
                        // as a failed lock test.
                        File.Delete(smazat);
                    }
                    catch (Exception)
                    {
                        throw new OldFileInUseException(smazat);
                    }
                }
            }

            // prejmenovat
            try
            {
                foreach (var it in SOUBORY_TETO_VERZE)
                {
                    var aktSoubor = Path.Combine(dir, it);
                    var starySoubor = Path.Combine(dir, it + ".old");

                    if (File.Exists(aktSoubor))
                    {
                        try
                        {
                            // Moving the file aside instead of deleting it keeps the old copy
                            // available for the restore in the catch block.
                            File.Move(aktSoubor, starySoubor);
                        }
                        catch (Exception e)
                        {
                            throw new ApplicationException("Chyba při přejmenování " + aktSoubor + ".", e);
                        }
                    }
                }

                // Unpacking runs inside the same try block so that its failure also triggers the
                // restore.
                c.Rozbaleni(pathOffice);
            }
            catch (Exception)
            {
                // nepovedlo se - vratit puvodni soubory z .old
                foreach (var it in SOUBORY_TETO_VERZE)
                {
                    var aktSoubor = Path.Combine(dir, it);
                    var starySoubor = Path.Combine(dir, it + ".old");

                    if (File.Exists(starySoubor))
                    {
                        // Removes whatever the unpack wrote at that path before moving the old
                        // file back; File.Delete does not throw when the file is absent.
                        File.Delete(aktSoubor);
                        File.Move(starySoubor, aktSoubor);
                    }
                }
                // Rethrows the original exception, so after the files are restored callers see the
                // rename or unpack error.
                throw;
            }

            // The downloaded package is removed only after a successful unpack; on failure it
            // stays where it is.
            File.Delete(pathOffice);


            // * po uspěšném načtení se stará verze odstraní
            var oldFiles = Directory.GetFiles(dir, "*.old", SearchOption.AllDirectories);
            // Cleanup is best-effort: the pattern matches .old files in all subfolders of dir, and
            // files that cannot be deleted are left in place without error.
            foreach (var it in oldFiles)
            {
                try
                {
                    File.Delete(it);
                }
                catch (Exception)
                { }
            }

            // Runs only after a completed update; an early return or an exception skips it.
            if (updateFinish != null)
                updateFinish();
        }
    }
}
