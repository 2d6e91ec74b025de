/*
 * Makes unique temporary file paths by putting each name in its own new GUID-named folder under
 * the system temp path, so Delete can remove the whole folder. Get creates the folder but not the
 * file.
 */
using System;
using System.IO;

namespace OfficeCommon
{
    /*
     * Vytvari docasne soubory do podadresáře tempdir
     * a maze celé adr.
     */
    public static class TempFilename
    {
       /// <summary>
       /// Vytvori nazev souboru
       /// | adr. windows temp | guid | nazev.sff |
       /// </summary>
       public static string Get(string nazevPrip)
       {
           var p = Path.GetTempPath();
           var guid = Guid.NewGuid().ToString();
           p = Path.Combine(p, guid);
           if (!Directory.Exists(p))
               Directory.CreateDirectory(p);

           p = Path.Combine(p, nazevPrip);
           return p;
       }

       /// <summary>
       /// Smaze adresar s nazvem & obsahem
       /// </summary>
       public static void Delete(string tempPath)
       {
           var p = Path.GetDirectoryName(tempPath);
           // Deletes recursively, so everything in that folder goes; pass only paths that came
           // from Get.
           Directory.Delete(p, true);
       }
    }
}
