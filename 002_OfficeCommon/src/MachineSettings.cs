/*
 * Per-machine settings that SettingsDataAccess saves and loads as XML; the properties are public
 * read/write so that XmlSerializer can fill them. CreateDefault is what loading returns when no
 * machine file exists.
 */
namespace OfficeCommon
{
    /// <summary>
    /// Nastavení pro tento stroj (machine)
    /// </summary>
    public class MachineSettings
    {
        /// <summary>
        ///  Url aplikace webspis.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Cesta kde je addin nainstalován.
        /// </summary>
        public string InstallPath { get; set; }

        /// <summary>
        /// Aktualizovat dokument
        /// (True  = aktualizovat, jinak dokument otevřít)
        /// </summary>
        public bool AktDoc { get; set; }

        /// <summary>
        /// Nepovolovat aktualizaci WebSpisu
        /// (True  =  nepovolit aktualizaci WebSpisu)
        /// </summary>
        public bool DoNotUpdate { get; set; }

        /// <summary>
        /// Nenahrávat Word-doplněk (addin)
        /// </summary>
        public bool NoWord { get; set; }

        /// <summary>
        /// Nenahrávat Outlook-doplněk (addin)
        /// </summary>
        public bool NoOutlook { get; set; }

        /// <summary>
        /// Url and InstallPath become empty strings rather than null. The booleans stay false, so
        /// by default CheckAndUpdate does not skip the update check.
        /// </summary>
        public static MachineSettings CreateDefault()
        {
            var n = new MachineSettings();
            n.Url = "";
            n.InstallPath = "";

            return n;
        }
    }
}
