/*
 * Builds the per-user folder layout under local application data: one fixed base folder, with
 * "v_<id>" subfolders for downloaded versions and "o_<id>" subfolders for opened versions.
 * GetDirOtevrenychVerzi reverses the "o_" naming by scanning the base folder and parsing ids back
 * out, so its prefix handling must stay in step with GetDirPathProOtevreniAVerzi.
 * GetFilePathUpTo260 keeps a full file path at 259 characters or fewer by shortening only the name
 * part. None of the path builders create any folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace OfficeCommon
{
    /* 
     * Vraci cestu k adresarich pro verze a otevreni verzi dokumentu
     */
    public static class DocPathHelper
    {
        /// <summary>
        /// Cesta k zakladnimu adresari
        /// </summary>
        public static string GetDirPath()
        {
            // Recomputed on every call and never created here, so callers must create it before
            // writing into it.
            var dir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                ,"WebSpis");

            return dir;
        }

        /// <summary>
        /// Cesta a název adresáře kam se stahují dokumenty
        /// </summary>
        public static string GetDirPathProVerzi(int idVer)
        {
            var dirPath = GetDirPath();

            // For example, idVer 42 gives the subfolder "v_42" under the base folder.
            var nazev = string.Format("v_{0}", idVer);
            var dir = Path.Combine(dirPath, nazev);

            return dir;
        }

        /// <summary>
        /// Cesta k adresari kam se stahne otevrena verze dokumentu
        /// </summary>
        public static string GetDirPathProOtevreniAVerzi(int idVer)
        {
            var dirPath = GetDirPath();

            var nazev = string.Format("o_{0}", idVer);
            var dir = Path.Combine(dirPath, nazev);

            return dir;
        }

        /// <summary>
        /// Vraci cestu k adresarum hlavnim adresare ktere maji v nazvu "o_".
        /// Ignoruje podadresare.
        /// Dvojice je adresar a cislo verze
        /// </summary>
        public static IEnumerable<Tuple<string,int>> GetDirOtevrenychVerzi()
        {
            var dirPath = GetDirPath();
            // DirectoryInfo.GetDirectories throws when the base folder does not exist, so in that
            // case callers get an exception rather than an empty list.
            var rootDir = new DirectoryInfo(dirPath);
            var allDir = rootDir.GetDirectories("o_*");
            var jp = new List<Tuple<string, int>>();
            foreach (var d in allDir)
            {
                // Drops the two-character "o_" prefix, so "o_17" yields 17; a name such as "o_abc"
                // fails to parse and is skipped.
                var sIdVer = d.Name.Substring(2);
                int idVer;
                if (int.TryParse(sIdVer, out idVer))
                    jp.Add(Tuple.Create(d.FullName, idVer));
                else
                    continue;
            }

            return jp;
        }

        /// <summary>
        /// Vrací cestu k souboru tak aby obsahovala max 260 znaků (celkem)
        /// nazev je povinný parametr
        /// pokud je příliš dlouhý, oddělá (jen) část nazev
        /// </summary>
        public static string GetFilePathUpTo260(string path, string nazevPrip)
        {
            // Splits nazevPrip into a bare name and an extension without its dot, so that only the
            // name is trimmed and Combine can rejoin the parts.
            var p = Path.GetExtension(nazevPrip);
            if (p.StartsWith("."))
                p = p.Substring(1);

            var n = Path.GetFileNameWithoutExtension(nazevPrip);


            var celkem = Combine(path, n, p).Length;
            if (celkem > 259)
            {
                // Trims exactly the overflow from the end of the name: a 265-character result
                // gives zkrat 6, so a 10-character name keeps 4 characters; if the name is no
                // longer than the overflow, an exception is thrown instead.
                var zkrat = celkem - 259;
                if (n.Length > zkrat)
                    n = n.Substring(0, n.Length - zkrat);
                else
                    throw new ApplicationException(
                        string.Format(
                            "Nelze vytvořit soubor '{0}' název je příliš dlouhý ({1}) a nelze ho zkrátit."
                            ,Combine(path, n, p), celkem));
            }

            return Combine(path, n, p);
        }

        /// <summary>
        /// Sloučí cestu k souboru s názvem a příponou
        /// </summary>
        private static string Combine(string path, string jenNazev, string jenPrip)
        {
            return Path.Combine(path, jenNazev + "." + jenPrip);
        }
    }
}
