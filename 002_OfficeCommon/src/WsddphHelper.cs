/*
 * Registers and removes the wsdd URL protocol handler, launches its registered executable, and
 * uploads locally edited document versions. Install and Uninstall both refuse to run while chrome
 * processes exist. They then write or delete the protocol keys under the classes root and merge a
 * wsdd entry into, or out of, the AutoLaunchProtocolsFromOrigins policy JSON. FnCekej finds the
 * executable by reading back the command that Install wrote. CleanLocalDocs guards
 * CleanLocalDocs_int with a lock file, and that method compares each open version folder with the
 * server's info to upload, keep or delete it.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WebSpis;
using WebSpis.Data;
using WebSpis.Tools;

namespace OfficeCommon
{
    public static class WsddphHelper
    {
        /// <summary>
        /// Recovers the executable path from the command value Install writes, in the form
        /// "&lt;dir&gt;\wsddph.exe" "%1". Returns null when the wsdd key or its default value is
        /// missing.
        /// </summary>
        private static string VratWsddphExePath()
        {
            var reg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"wsdd\shell\open\command", false);
            var fullDefAppPath = reg?.GetValue(null, null) as string;
            reg?.Close();

            if (fullDefAppPath == null)
                return null;
            else
            {
                // Drops the leading quote (start index 1) and the six trailing characters: closing
                // quote, space and quoted %1. That makes 7 characters removed in all, so a
                // 20-character value keeps 13.
                var appPath = fullDefAppPath.Substring(1, fullDefAppPath.Length - 7);
                return appPath;
            }

        }

        /// <summary>
        /// Does nothing when the handler is not registered. Otherwise it passes a wsdd:wait_doc,
        /// argument carrying the encoded parameters, the same form a wsdd: link delivers through
        /// %1.
        /// </summary>
        public static void FnCekej(WSDDFnCekejParams pars)
        {
            var exePath = VratWsddphExePath();
            if (exePath == null)
                return;
            var argGuts = "wsdd:wait_doc," + pars.ToJsvEncForUrl();
            Process.Start(exePath, argGuts);
        }

        public static void Install(string instDir)
        {
            // Checked first, so the exception leaves the registry untouched.
            ThrowIfChromeIsRunning();

            var reg = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("wsdd", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            reg.SetValue(null, "URL:Protokol WSDD");
            // An empty URL Protocol value is what marks the key as a URL scheme handler for the
            // shell.
            reg.SetValue("URL Protocol", "");

            var regDI = reg.CreateSubKey("DefaultIcon", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            // The ,0 suffix selects the first icon resource inside the executable.
            regDI.SetValue(null, Path.Combine(instDir, "wsddph.exe") + ",0");

            var regShell = reg.CreateSubKey("shell", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            var regOpen = regShell.CreateSubKey("open", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            var regCmd = regOpen.CreateSubKey("command", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            // Quoting both the path and %1 stops spaces in the install directory or the incoming
            // URL from splitting the arguments. VratWsddphExePath depends on this exact layout.
            regCmd.SetValue(null, "\"" + Path.Combine(instDir, "wsddph.exe") + "\" \"%1\"");
            regCmd.Close();
            regOpen.Close();
            regShell.Close();
            regDI.Close();
            reg.Close();

            var regChr = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Policies\Google\Chrome", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            var chrAutoLaunchPolicy = regChr.GetValue("AutoLaunchProtocolsFromOrigins", "") as string;
            // With no existing policy, a one-entry JSON array is written that allows wsdd from any
            // origin.
            if (string.IsNullOrEmpty(chrAutoLaunchPolicy))
                chrAutoLaunchPolicy = @"[{""allowed_origins"": [""*""],""protocol"": ""wsdd""}]";
            else
            {
                // An existing list is kept. Any wsdd entry, matched case-insensitively, is
                // replaced by one allowing origin *, so repeated installs add no duplicates and
                // other protocols survive.
                var policiesFromJson = ServiceStack.Text.JsonSerializer.DeserializeFromString<List<AutoLaunchProtocolsFromOriginsChromePolicyRow>>(chrAutoLaunchPolicy);
                var foundWsdd = policiesFromJson.FirstOrDefault(r => r.protocol.Equals("wsdd", StringComparison.CurrentCultureIgnoreCase));
                if (foundWsdd != null)
                    policiesFromJson.Remove(foundWsdd);
                policiesFromJson.Add(new AutoLaunchProtocolsFromOriginsChromePolicyRow("*", "wsdd"));
                chrAutoLaunchPolicy = ServiceStack.Text.JsonSerializer.SerializeToString<List<AutoLaunchProtocolsFromOriginsChromePolicyRow>>(policiesFromJson);
            }
            regChr.SetValue("AutoLaunchProtocolsFromOrigins", chrAutoLaunchPolicy);
            regChr.Close();
        }

        public static void Uninstall()
        {
            ThrowIfChromeIsRunning();

            // The false argument makes a missing wsdd key not an error, so Uninstall can follow a
            // partial install.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("wsdd", false);

            var regChr = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Policies\Google\Chrome", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            var chrAutoLaunchPolicy = regChr.GetValue("AutoLaunchProtocolsFromOrigins", "") as string;
            if (!string.IsNullOrEmpty(chrAutoLaunchPolicy))
            {
                // Only the wsdd entry is removed; entries for other protocols are written back
                // unchanged.
                var policiesFromJson = ServiceStack.Text.JsonSerializer.DeserializeFromString<List<AutoLaunchProtocolsFromOriginsChromePolicyRow>>(chrAutoLaunchPolicy);
                var foundWsdd = policiesFromJson.FirstOrDefault(r => r.protocol.Equals("wsdd", StringComparison.CurrentCultureIgnoreCase));
                if (foundWsdd != null)
                    policiesFromJson.Remove(foundWsdd);
                chrAutoLaunchPolicy = ServiceStack.Text.JsonSerializer.SerializeToString<List<AutoLaunchProtocolsFromOriginsChromePolicyRow>>(policiesFromJson);
            }
            regChr.SetValue("AutoLaunchProtocolsFromOrigins", chrAutoLaunchPolicy);
            regChr.Close();
        }

        /// <summary>
        /// Mirrors one element of the policy JSON. The lower-case property names match the JSON
        /// keys the serializer reads and writes.
        /// </summary>
        public class AutoLaunchProtocolsFromOriginsChromePolicyRow
        {
            public List<string> allowed_origins { get; set; }
            public string protocol { get; set; }

            public AutoLaunchProtocolsFromOriginsChromePolicyRow()
            {
                allowed_origins = new List<string>();
            }

            public AutoLaunchProtocolsFromOriginsChromePolicyRow(string origin, string protocol):this()
            {
                allowed_origins.Add(origin);
                this.protocol = protocol;
            }
        }

        public static void ThrowIfChromeIsRunning()
        {
            // Any process named chrome counts, including background ones, so the browser must be
            // fully exited.
            var chromeProcs = Process.GetProcessesByName("chrome");
            if (chromeProcs.Length > 0)
                throw new ChromeIsRunningException();
        }

        public static void CleanLocalDocs(WebSpisClient wsc, IWin32Window parent)
        {
            // The lock file sits in the document directory. One that exists but cannot be opened
            // for writing means another run holds it, so this run returns at once.
            var lockFile = Path.Combine(DocPathHelper.GetDirPath(), @"CleanLocalDocs.lock");
            var locked = false;
            if (File.Exists(lockFile))
            {
                try
                {
                    using (var fs = File.OpenWrite(lockFile)) { }
                }
                catch
                {
                    locked = true;
                }
            }

            if (locked)
                return;

            // Keeping the stream open for the whole cleanup is the lock itself. If cleanup throws,
            // the file is left behind but unheld, so the next run still proceeds.
            using (var fs = File.OpenWrite(lockFile))
            {
                CleanLocalDocs_int(wsc, parent);
            }
            File.Delete(lockFile);
        }

        private static void CleanLocalDocs_int(WebSpisClient wsc, IWin32Window parent)
        {
            // Everything is skipped when the server is unreachable, so no folder is deleted
            // without a server answer.
            if (!wsc.ChceckConnection())
                return;

            var dirOtevrenychVerzi = DocPathHelper.GetDirOtevrenychVerzi();
            foreach (var otevrenaVerze in dirOtevrenychVerzi)
            {
                var verPath = otevrenaVerze.Item1;
                var idVerze = otevrenaVerze.Item2;

                if (LAInfo.Exists(verPath))
                    continue;

                var info = wsc.GetVerzeInfo(idVerze);
                if (info == null)
                {
                    continue; //problem se spojenim - nechame byt
                }
                // A version info with Id 0 leaves nothing to keep, and the folder is deleted.
                if (info.Id == 0)
                {
                    DirectoryDeleteOrSkip(verPath, true);
                }
                else
                {
                    var di = new DirectoryInfo(verPath);
                    // The order only decides which file FirstOrDefault returns. The match is by
                    // full path, compared in lower case, against the name GetFilePathUpTo260
                    // builds from NazevPrip.
                    var fis = di.GetFiles().OrderBy(f => f.LastWriteTime);
                    if (fis.Count() == 0)
                    {
                        DirectoryDeleteOrSkip(verPath, true);
                        continue;
                    }

                    var prohledava = DocPathHelper.GetFilePathUpTo260(verPath, info.NazevPrip).ToLowerInvariant();
                    var fi = fis.FirstOrDefault(f => f.FullName.ToLowerInvariant() == prohledava);
                    if (fi == null)
                    {
                        DirectoryDeleteOrSkip(verPath, true);
                        continue;
                    }

                    //najdu zmenené dokumenty
                    var isOpenWrite = false;
                    // Failing to open the document for writing is taken to mean it is still in
                    // use. The folder is then skipped and revisited on a later run.
                    try
                    {
                        using (var fls = File.OpenWrite(fi.FullName))
                        {
                            isOpenWrite = false;
                        }
                    }
                    catch
                    {
                        isOpenWrite = true;
                    }

                    if (isOpenWrite)
                    {
                        continue;
                    }

                    var fileContent = File.ReadAllBytes(fi.FullName);
                    var hash = VerzeDokHash.VratStringHash(fileContent);

                    // Uploads only when the hash differs from the server's and the file was
                    // written after CasZmeny. A different hash with an older write time counts as
                    // stale, and the folder is deleted instead.
                    if (!hash.Equals(info.Hash, StringComparison.CurrentCultureIgnoreCase) &&
                        fi.LastWriteTime > info.CasZmeny)
                    {
                        //probehne ulozeni
                        var ulozene = wsc.UlozeniNoveVerze(idVerze, verPath, fi.LastWriteTime, fileContent);
                        // A null result leaves the folder in place, so the upload is retried
                        // later. On success the folder is removed and a dialog, owned by parent
                        // when one is given, reports the new version number.
                        if (ulozene != null)
                        {
                            DirectoryDeleteOrSkip(verPath, true);
                            var dlg = new wwNovejsiDokument(info.NazevPrip, info.Klient, info.Spis, ulozene.CisloVerze, info.PosledniOtevreni);
                            System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(dlg);
                            if (parent!=null)
                                wih.Owner = parent.Handle;
                            dlg.ShowDialog();
                        }

                    }
                    else
                        DirectoryDeleteOrSkip(verPath, true);

                }

            }
        }

        /// <summary>
        /// Swallows every failure, such as a locked file, so one folder never stops the loop. Such
        /// a folder is tried again on the next cleanup.
        /// </summary>
        private static void DirectoryDeleteOrSkip(string pth, bool recursive)
        {
            try
            {
                Directory.Delete(pth, recursive);
            }
            catch { }
        }
    }
}
