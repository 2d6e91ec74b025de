/*
 * Saves and loads user and machine settings as XML files, each in a fixed subfolder. User settings
 * sit under the current user's local application data and machine settings under the shared common
 * application data. Loading creates the folder if needed and falls back to the type's
 * CreateDefault when the file is missing, so a first run does not fail for lack of files.
 * LoadSettings and ReloadSettings do the same work and differ only in using out or ref parameters.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace OfficeCommon
{
    public class SettingsDataAccess
    {
        /// <summary>
        /// Computed once during type initialization; both paths use the same subfolder name under
        /// different roots.
        /// </summary>
        static public readonly string CurrentUserDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WebSpis");
        static public readonly string LocalMachineDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WebSpis");
        
        const string USER_FILENAME = "user_config.xml";
        const string MACHINE_FILENAME = "machine_config.xml";

        public static void SaveUserSettings(UserSettings s)
        {
            if (!Directory.Exists(CurrentUserDataPath))
                Directory.CreateDirectory(CurrentUserDataPath);

            var path = Path.Combine(CurrentUserDataPath, USER_FILENAME);

            var serializer = new XmlSerializer(typeof(UserSettings));
            // File.Create replaces the previous file, and the using block closes the stream even
            // if serialization throws.
            using (var f = File.Create(path))
            {
                serializer.Serialize(f, s);
            }
        }

        public static void SaveMachineSettings(MachineSettings s)
        {
            if (!Directory.Exists(LocalMachineDataPath))
                Directory.CreateDirectory(LocalMachineDataPath);

            var path = Path.Combine(LocalMachineDataPath, MACHINE_FILENAME);

            var serializer = new XmlSerializer(typeof(MachineSettings));
            using (var f = File.Create(path))
            {
                serializer.Serialize(f, s);
            }
        }

        public static void LoadSettings(out UserSettings uSett, out MachineSettings lmSett)
        {
            uSett = LoadUserSettings();
            lmSett = LoadMachineSettings();
        }

        public static void ReloadSettings(ref UserSettings uSett, ref MachineSettings lmSett)
        {
            uSett = LoadUserSettings();
            lmSett = LoadMachineSettings();
        }

        private static UserSettings LoadUserSettings()
        {
            if (!Directory.Exists(CurrentUserDataPath))
                Directory.CreateDirectory(CurrentUserDataPath);

            var path = Path.Combine(CurrentUserDataPath, USER_FILENAME);
            if (!File.Exists(path))
                return UserSettings.CreateDefault();

            var serializer = new XmlSerializer(typeof(UserSettings));
            using (var f = File.OpenRead(path))
            {
                // A malformed file makes Deserialize throw InvalidOperationException, and in that
                // case no defaults are returned.
                return (UserSettings)serializer.Deserialize(f);
            }
        }

        private static MachineSettings LoadMachineSettings()
        {
            if (!Directory.Exists(LocalMachineDataPath))
                Directory.CreateDirectory(LocalMachineDataPath);

            var path = Path.Combine(LocalMachineDataPath, MACHINE_FILENAME);
            // A missing file returns defaults without writing them; the file appears only after
            // SaveMachineSettings is called.
            if (!File.Exists(path))
                return MachineSettings.CreateDefault();

            var serializer = new XmlSerializer(typeof(MachineSettings));
            using (var f = File.OpenRead(path))
            {
                return (MachineSettings)serializer.Deserialize(f);
            }
        }
    }
}
