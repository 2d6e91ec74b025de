/*
 * Raised by Update when a .old file is locked or cannot be deleted; it keeps the file name so it
 * can build a longer message for the user.
 */
using System;

namespace OfficeCommon
{
    public class OldFileInUseException: ApplicationException
    {
        string filename;

        public OldFileInUseException(string filename)
            : base(@"Soubor " + filename + " je používaný.")
        {
            this.filename = filename;
        }

        /// <summary>
        /// Builds a three-paragraph Czech message that names the file and tells the user to close
        /// Word and Outlook and log in again, or to restart.
        /// </summary>
        public string VratMsg()
        {
            return @"Nelze aktualizovat doplněk WebSpis, protože jsou některé soubory používané (" + filename + ")." + System.Environment.NewLine + System.Environment.NewLine +
            @"Ukončete MS Word a MS Outlook, odhlaste se a znovu přihlaste do WebSpisu." + System.Environment.NewLine + System.Environment.NewLine +
            @"Nebo restartujte počítač a přihlaste se do WebSpisu.";
        }
    }
}
