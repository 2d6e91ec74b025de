/*
 * Marker file lainfo.xml placed in a documents folder, holding that folder's path as XML. Save
 * writes it through XmlSerializer, Delete removes it if present, and the static Exists checks a
 * folder for it without needing an instance.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace OfficeCommon
{
    /* 
     * LAInfo = Local Addin Info
     * Info důležité pro přidavek (Addin)
     * odkaz do adresář s dokumenty
     * óznámí addinu že to je přidavek místní
     */
    public class LAInfo
    {
        private const string LA_NAME = "lainfo.xml";

        /// <summary>
        /// Basepath = cesta do adresář s dokumenty
        /// </summary>
        public string BasePath { get; set; }


        /// <summary>
        /// Pouze pro deserializaci z xml
        /// </summary>
        [Obsolete("Pouze pro deserializaci.")]
        public LAInfo()
        {}

        /// <summary>
        /// Standardní konstruktor
        /// basePath je cesta do adresář s dokumenty
        /// </summary>
        /// <param name="basePath"></param>
        public LAInfo(string basePath)
        {
            this.BasePath = basePath;
        }

        /// <summary>
        /// Umístí info do adresáře s dokumenty
        /// </summary>
        public void Save()
        {
            // BasePath must be set and its folder must already exist; File.Create overwrites any
            // existing marker.
            var path = Path.Combine(BasePath, LA_NAME);

            using (var f = File.Create(path))
            {
                // XmlSerializer needs the public parameterless constructor above, which is why it
                // is kept even though it is marked obsolete.
                XmlSerializer serializer = new XmlSerializer(typeof(LAInfo));
                serializer.Serialize(f, this);
            }
        }

        /// <summary>
        /// Smaže info ze zadaného adresáře
        /// </summary>
        public void Delete()
        {
            var path = Path.Combine(BasePath, LA_NAME);

            // A missing file is not an error, so repeated Delete calls do no harm.
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// Zda v zadaném adresáři je tento soubor
        /// </summary>
        public static bool Exists(string basePath)
        {
            var path = Path.Combine(basePath, LA_NAME);

            return File.Exists(path);
        }
    }
}
