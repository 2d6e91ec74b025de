/*
 * Registers or unregisters the Word and Outlook add-ins for the current user by writing keys under
 * the Office Addins paths in HKCU. Each Reg method expects the install folder to hold a Word or
 * Outlook subfolder with the add-in's .vsto manifest. If that folder or the parent Addins key is
 * missing, it logs at debug level and returns without changes. The UnReg methods delete the
 * add-in's key tree and do nothing if it is absent.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace OfficeCommon
{
    /* Registruje addin v registru
     */
    public static class RegisterAddIns
    {
        private static ILog _log = Logging.GetLogger(typeof(RegisterAddIns));

        public static void RegOutlook(string fullPathBalik)
        {
            var path = Path.Combine(fullPathBalik, "Outlook");
            if (!Directory.Exists(path))
            {
                _log.Debug("Neexistuje složka " + path + ", přerušeno.");
                return;
            }

            var aRoot = @"Software\Microsoft\Office\Outlook\Addins\";
            // Opened writable because a subkey is created under it; OpenSubKey returns null when
            // the key does not exist, and this method never creates that key.
            var aKey = Registry.CurrentUser.OpenSubKey(aRoot, true);
            if (aKey == null)
            {
                _log.Debug("Neexistuje klíč HKCU " + aRoot + ", přerušeno.");
                return;
            }

            using (aKey)
            using (var aSubKey = aKey.CreateSubKey("WebSpisOutlook"))
            {
                aSubKey.SetValue("Description", "WebSpisOutlook", RegistryValueKind.String);
                aSubKey.SetValue("FriendlyName", "WebSpisOutlook", RegistryValueKind.String);
                aSubKey.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                aSubKey.SetValue("Manifest", "file:///" + path.Replace("\\", "/") + "/WebSpisOutlook.vsto|vstolocal", RegistryValueKind.String);
            }

            _log.Info("Zapsáno HKCU " + aRoot);
        }

        public static void UnRegOutlook()
        {
            var aRoot = @"Software\Microsoft\Office\Outlook\Addins\WebSpisOutlook\";
            // Passing throwOnMissingSubKey false makes unregistering a no-op when nothing is
            // registered.
            Registry.CurrentUser.DeleteSubKeyTree(aRoot, false);
        }

        public static void RegWord(string fullPathBalik)
        {
            var path = Path.Combine(fullPathBalik, "Word");
            if (!Directory.Exists(path))
            {
                _log.Debug("Neexistuje složka " + path + ", přerušeno.");
                return;
            }

            var aRoot = @"Software\Microsoft\Office\Word\Addins\";
            var aKey = Registry.CurrentUser.OpenSubKey(aRoot, true);
            if (aKey == null)
            {
                _log.Debug("Neexistuje klíč HKCU " + aRoot + ", přerušeno.");
                return;
            }

            using (aKey)
            using (var aSubKey = aKey.CreateSubKey("WebSpisWord"))
            {
                aSubKey.SetValue("Description", "WebSpisWord", RegistryValueKind.String);
                aSubKey.SetValue("FriendlyName", "WebSpisWord", RegistryValueKind.String);
                aSubKey.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                aSubKey.SetValue("Manifest", "file:///" + path.Replace("\\", "/") + "/WebSpisWord.vsto|vstolocal", RegistryValueKind.String);
            }
        }

        public static void UnRegWord()
        {
            var aRoot = @"Software\Microsoft\Office\Word\Addins\WebSpisWord\";
            Registry.CurrentUser.DeleteSubKeyTree(aRoot, false);
        }
    }
}
