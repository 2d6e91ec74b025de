/*
 * Checks client helpers that need no server: user and machine settings saved and read back, the
 * password hash, and building document paths within 260 characters. It also covers the LAInfo
 * marker in a temp folder and the log4net wrapper.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace OfficeCommon.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsDefaultThenSavedAndLoaded()
        {
            // Removing both files first makes LoadSettings return defaults whatever earlier runs
            // saved. File.Delete does nothing when a file is absent.
            File.Delete(Path.Combine(SettingsDataAccess.CurrentUserDataPath, "user_config.xml"));
            File.Delete(Path.Combine(SettingsDataAccess.LocalMachineDataPath, "machine_config.xml"));
            UserSettings us; MachineSettings ms;
            SettingsDataAccess.LoadSettings(out us, out ms);
            Assert.Equal("", us.Login);
            Assert.Equal("", ms.Url);
            Assert.False(ms.DoNotUpdate);

            us.Login = "jan"; us.Pwd = "tajne"; us.CertThumbprint = "AB";
            ms.Url = "http://127.0.0.1:1/"; ms.InstallPath = "/tmp/x"; ms.AktDoc = true;
            SettingsDataAccess.SaveUserSettings(us);
            SettingsDataAccess.SaveMachineSettings(ms);
            // ReloadSettings reads both files again into the same variables, so the asserts check
            // what was written, not the objects in memory.
            SettingsDataAccess.ReloadSettings(ref us, ref ms);
            Assert.Equal("jan", us.Login);
            Assert.Equal("tajne", us.Pwd);
            Assert.Equal("AB", us.CertThumbprint);
            Assert.Equal("http://127.0.0.1:1/", ms.Url);
            Assert.Equal("/tmp/x", ms.InstallPath);
            Assert.True(ms.AktDoc);
        }

        [Fact]
        public void PwdHashIsSha1HexAndNullForNoPassword()
        {
            // Get returns an uppercase hex digest, but an empty password gives null rather than
            // the hash of an empty string.
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", PwdHash.Get("abc"));
            Assert.Null(PwdHash.Get(""));
        }

        [Fact]
        public void LongFileNamesAreShortenedOrRefused()
        {
            // The open-and-version folder is named "o_" followed by the version id, e.g. o_12 for
            // 12.
            var dir = DocPathHelper.GetDirPathProOtevreniAVerzi(12);
            Assert.Equal("o_12", Path.GetFileName(dir));
            Assert.Equal(Path.Combine(dir, "smlouva.docx"), DocPathHelper.GetFilePathUpTo260(dir, "smlouva.docx"));

            var longName = new string('n', 300) + ".docx";
            // A 305-character name is cut so the full path stays at most 260 characters. The
            // result keeps the folder, the end of the name and the extension.
            var p = DocPathHelper.GetFilePathUpTo260(dir, longName);
            Assert.True(p.Length <= 260);
            Assert.EndsWith("nnn.docx", p);
            Assert.StartsWith(dir, p);

            var longDir = "/" + new string('d', 258);
            // A 259-character folder leaves no room for any name, so the helper throws instead of
            // shortening.
            Assert.Throws<ApplicationException>(() => DocPathHelper.GetFilePathUpTo260(longDir, "ab.docx"));
        }

        [Fact]
        public void LaInfoSaveExistsDelete()
        {
            // TempFilename.Get puts the file in its own temp folder, and LAInfo is tested against
            // that folder.
            var dir = Path.GetDirectoryName(TempFilename.Get("x.docx"));
            Assert.False(LAInfo.Exists(dir));
            var la = new LAInfo(dir);
            la.Save();
            Assert.True(LAInfo.Exists(dir));
            la.Delete();
            Assert.False(LAInfo.Exists(dir));
            // Deleting the file through TempFilename also removes its folder.
            TempFilename.Delete(Path.Combine(dir, "x.docx"));
            Assert.False(Directory.Exists(dir));
        }
    }

    public class LoggingTests
    {
        [Fact]
        public void LoggerWritesToLog4Net()
        {
            var mem = new log4net.Appender.MemoryAppender();
            // A MemoryAppender is attached to the repository of the Logging assembly so events
            // from Logging.GetLogger are captured. Each event keeps its level, text, exception and
            // the full type name as logger name.
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Logging).Assembly), mem);
            var log = Logging.GetLogger(typeof(LoggingTests));
            var ex = new ApplicationException("chyba");
            log.Error("nelze uložit", ex);
            log.Debug("ladění");
            var ev = mem.GetEvents();
            Assert.Equal(new[] { "ERROR nelze uložit", "DEBUG ladění" }, ev.Select(e => e.Level + " " + e.RenderedMessage));
            Assert.Same(ex, ev[0].ExceptionObject);
            Assert.Equal(typeof(LoggingTests).FullName, ev[0].LoggerName);
        }
    }
}
