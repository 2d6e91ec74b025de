/*
 * xUnit tests for the add-in's setup helpers. They cover updating installed add-in files from the
 * package the server offers, installing the wsdd protocol helper with its Chrome policy row, and
 * registering the Word and Outlook add-ins. They also check the RichTextLabel control. The update
 * tests each start their own server and write machine settings through InstallFolder. The registry
 * tests change real machine and user keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using WebSpis.Data;
using Xunit;
using Ss = ServiceStack.Text.JsonSerializer;

namespace OfficeCommon.Tests
{
    public class UpdateTests
    {
        // Machine settings point at the server and at an install folder with older add-in files.
        static string InstallFolder(AddInServer srv, bool doNotUpdate)
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "Word"));
            Directory.CreateDirectory(Path.Combine(dir, "Outlook"));
            // Files that still hold "stará" afterwards were not replaced by the update. The .old
            // file must be gone after a successful update.
            File.WriteAllText(Path.Combine(dir, "Word", "WebSpisWord.vsto"), "stará");
            File.WriteAllText(Path.Combine(dir, "Word", "OfficeCommon.dll"), "stará");
            File.WriteAllText(Path.Combine(dir, "Outlook", "WebSpisOutlook.vsto.old"), "předchozí");
            UserSettings us; MachineSettings ms;
            SettingsDataAccess.LoadSettings(out us, out ms);
            ms.Url = srv.Url;
            ms.InstallPath = dir;
            // The tests pass CheckAndUpdate only callbacks, so the server, the folder and the
            // DoNotUpdate switch reach it through these saved settings.
            ms.DoNotUpdate = doNotUpdate;
            SettingsDataAccess.SaveMachineSettings(ms);
            return dir;
        }

        [Fact]
        public void UpdateReplacesTheAddInFiles()
        {
            using (var srv = new AddInServer())
            {
                var dir = InstallFolder(srv, false);
                var calls = new List<string>();
                // Both callbacks are recorded in order. The assertion below requires start before
                // finish, each exactly once.
                Update.CheckAndUpdate(() => calls.Add("start"), () => calls.Add("finish"));
                Assert.Equal(new[] { "start", "finish" }, calls);
                // After the update, WebSpisWord.vsto has new content, Outlook has its .vsto and a
                // WSDDPH folder exists. OfficeCommon.dll is gone, and no .old file or top-level
                // .exe remains.
                Assert.StartsWith("Zástupný soubor nové verze", File.ReadAllText(Path.Combine(dir, "Word", "WebSpisWord.vsto")));
                Assert.True(File.Exists(Path.Combine(dir, "Outlook", "WebSpisOutlook.vsto")));
                Assert.True(File.Exists(Path.Combine(dir, "WSDDPH", "wsddph.pdb")));
                Assert.False(File.Exists(Path.Combine(dir, "Word", "OfficeCommon.dll")));
                Assert.Empty(Directory.GetFiles(dir, "*.old", SearchOption.AllDirectories));
                Assert.Empty(Directory.GetFiles(dir, "*.exe"));
            }
        }

        [Fact]
        public void FailedUnpackLeavesTheOldFilesInPlace()
        {
            using (var srv = new AddInServer())
            {
                // a file where the package writes its WSDDPH folder: the package fails partway
                var dir = InstallFolder(srv, false);
                File.WriteAllText(Path.Combine(dir, "WSDDPH"), "x");
                // The failure must come out as an exception. Both old Word files must still read
                // "stará" afterwards, with no .old files left behind.
                Assert.ThrowsAny<Exception>(() => Update.CheckAndUpdate(null, null));
                Assert.Equal("stará", File.ReadAllText(Path.Combine(dir, "Word", "WebSpisWord.vsto")));
                Assert.Equal("stará", File.ReadAllText(Path.Combine(dir, "Word", "OfficeCommon.dll")));
                Assert.Empty(Directory.GetFiles(dir, "*.old", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void NoUpdateWhenSwitchedOffOrSameVersion()
        {
            var data = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(data, File.ReadAllText(AddInServer.SeedData).Replace("\"2.0.0.0\"", "\"" + Update.CurrentVersion() + "\""));
            // Two runs: the stock seed data with DoNotUpdate on, then the same-version data with
            // DoNotUpdate off. In both runs no callback may fire and the old files stay.
            foreach (var pars in new[] { Tuple.Create("", true), Tuple.Create("--data " + data, false) })
                using (var srv = new AddInServer(pars.Item1))
                {
                    var dir = InstallFolder(srv, pars.Item2);
                    var calls = 0;
                    Update.CheckAndUpdate(() => calls++, () => calls++);
                    Assert.Equal(0, calls);
                    Assert.Equal("stará", File.ReadAllText(Path.Combine(dir, "Word", "WebSpisWord.vsto")));
                    Assert.Empty(Directory.GetFiles(dir, "*.exe"));
                }
        }
    }

    public class RegistryTests
    {
        static string Policy()
        {
            // OpenSubKey gives null when the key is missing, so the GetValue call throws and the
            // test fails.
            using (var k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Policies\Google\Chrome"))
                return (string)k.GetValue("AutoLaunchProtocolsFromOrigins");
        }

        [Fact]
        public void WsddHelperInstallStartUninstall()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.Copy(AddInServer.Built("wsddph"), Path.Combine(dir, "wsddph.exe"));
            // Seeds the policy with one unrelated entry. This lets the test check that Install
            // keeps it and appends the wsdd row, and that Uninstall removes only that row.
            using (var k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Policies\Google\Chrome"))
                k.SetValue("AutoLaunchProtocolsFromOrigins", @"[{""allowed_origins"":[""https://portal.example""],""protocol"":""msteams""}]");

            WsddphHelper.Install(dir);
            var rows = Ss.DeserializeFromString<List<WsddphHelper.AutoLaunchProtocolsFromOriginsChromePolicyRow>>(Policy());
            // Each row is flattened to its protocol and comma-joined origins, so the wsdd row must
            // allow every origin ("*").
            Assert.Equal(new[] { "msteams https://portal.example", "wsdd *" }, rows.Select(r => r.protocol + " " + string.Join(",", r.allowed_origins)));

            // The document path holds a comma and a space, so the round trip through the link
            // checks that both survive the Jsv encoding.
            var pars = new WSDDFnCekejParams("http://127.0.0.1:1", "novak", "H", "", 5001, "/base", "/base/o_5001/a, b.docx", "AB12");
            WsddphHelper.FnCekej(pars);
            var log = Path.Combine(dir, "wsddph.log");
            // FnCekej does not wait for the helper. The test polls up to about 10 seconds for
            // wsddph.log, whose single line must be a wsdd:wait_doc link that decodes back to the
            // same login, version id, path and hash.
            for (var i = 0; i < 100 && !File.Exists(log); i++)
                Thread.Sleep(100);
            var link = File.ReadAllLines(log).Single();
            Assert.StartsWith("wsdd:wait_doc,", link);
            var back = Jsv.Decode<WSDDFnCekejParams>(link.Substring("wsdd:wait_doc,".Length));
            Assert.Equal(new object[] { "novak", 5001, "/base/o_5001/a, b.docx", "AB12" }, new object[] { back.Login, back.IdVer, back.DocPath, back.DocInitHash });

            WsddphHelper.Uninstall();
            // After Uninstall, the wsdd class key is gone and the policy holds only the msteams
            // row again.
            Assert.Null(Registry.ClassesRoot.OpenSubKey("wsdd"));
            Assert.Equal("msteams", Ss.DeserializeFromString<List<WsddphHelper.AutoLaunchProtocolsFromOriginsChromePolicyRow>>(Policy()).Single().protocol);
        }

        [Fact]
        public void WsddHelperRefusedWhileChromeRuns()
        {
            var chrome = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "chrome");
            Directory.CreateDirectory(Path.GetDirectoryName(chrome));
            File.Copy("/bin/sleep", chrome);
            // A copy of /bin/sleep named chrome runs for 30 seconds. While it runs, both Install
            // and Uninstall must throw ChromeIsRunningException, and the finally block ends it so
            // it does not outlive the test.
            using (var p = Process.Start(chrome, "30"))
            {
                try
                {
                    Assert.Throws<ChromeIsRunningException>(() => WsddphHelper.Install("/tmp"));
                    Assert.Throws<ChromeIsRunningException>(() => WsddphHelper.Uninstall());
                }
                finally
                {
                    p.Kill();
                    p.WaitForExit();
                }
            }
        }

        [Fact]
        public void RegisterAddInsWhereOfficeAndTheFolderAre()
        {
            var pkg = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(pkg, "Word"));
            Directory.CreateDirectory(Path.Combine(pkg, "Outlook"));
            // The folder that TempFilename.Get puts its files in, which has no Outlook subfolder.
            var empty = Path.GetDirectoryName(TempFilename.Get("x"));
            const string outlook = @"Software\Microsoft\Office\Outlook\Addins\WebSpisOutlook";
            // The Outlook Addins key is removed and the Word one created, so at first only Word
            // counts as installed.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Office\Outlook\Addins", false);
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Word\Addins").Close();

            RegisterAddIns.RegWord(pkg);
            using (var k = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Word\Addins\WebSpisWord"))
            {
                // The manifest is a file URL to the .vsto followed by |vstolocal, and LoadBehavior
                // 3 means load at startup.
                Assert.Equal("file:///" + pkg + "/Word/WebSpisWord.vsto|vstolocal", k.GetValue("Manifest"));
                Assert.Equal(3, k.GetValue("LoadBehavior"));
            }
            RegisterAddIns.RegOutlook(pkg);
            // With no Outlook Addins key, RegOutlook writes nothing even though the package has an
            // Outlook folder.
            Assert.Null(Registry.CurrentUser.OpenSubKey(outlook));

            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Outlook\Addins").Close();
            // With the key present but a folder that lacks the add-in, nothing is written either.
            // Only the key and the package together register Outlook.
            RegisterAddIns.RegOutlook(empty);
            Assert.Null(Registry.CurrentUser.OpenSubKey(outlook));
            RegisterAddIns.RegOutlook(pkg);
            using (var k = Registry.CurrentUser.OpenSubKey(outlook))
                Assert.EndsWith("/Outlook/WebSpisOutlook.vsto|vstolocal", (string)k.GetValue("Manifest"));

            RegisterAddIns.UnRegWord();
            RegisterAddIns.UnRegOutlook();
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Word\Addins\WebSpisWord"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(outlook));
        }
    }

    public class RichTextLabelTests
    {
        /// <summary>
        /// Probe exposes the protected WndProc, so the test can feed raw window messages straight
        /// to the control.
        /// </summary>
        class Probe : RichTextLabel
        {
            public void Send(int msg)
            {
                var m = Message.Create(Handle, msg, IntPtr.Zero, IntPtr.Zero);
                WndProc(ref m);
            }
        }

        [Fact]
        public void ShowsRtfReadOnlyNotSelectableRightClicksSwallowed()
        {
            using (var f = new Form())
            {
                var l = new Probe { Dock = DockStyle.Fill };
                f.Controls.Add(l);
                l.Rtf = @"{\rtf1\ansi Dobry {\b den}}";
                f.Show();
                Application.DoEvents();
                // The RTF markup must come back as plain text. TrimEnd allows for trailing line
                // breaks in Text.
                Assert.Equal("Dobry den", l.Text.TrimEnd());
                Assert.True(l.ReadOnly);
                Assert.False(l.CanSelect);
                Assert.Equal(BorderStyle.None, l.BorderStyle);

                var downs = 0;
                l.MouseDown += (s, e) => downs++;
                // 0x0204 is WM_RBUTTONDOWN and 0x0201 is WM_LBUTTONDOWN. The right-button press
                // must raise no MouseDown, and the left one exactly one.
                l.Send(0x0204);
                Assert.Equal(0, downs);
                l.Send(0x0201);
                Assert.Equal(1, downs);
            }
        }
    }
}
