// Stand-in for the self-extracting package of the Word and Outlook add-ins. Run as
// WebSpisClient.Rozbaleni runs it (-y -gm2), it writes the placeholder files it carries (files/)
// into its own folder, each under its Word, Outlook or WSDDPH folder.
using System.IO;
using System.Reflection;

namespace OfficePackage
{
    static class Program
    {
        static void Main()
        {
            var asm = Assembly.GetExecutingAssembly();
            var dir = Path.GetDirectoryName(asm.Location);
            foreach (var name in asm.GetManifestResourceNames())
            {
                var path = Path.Combine(dir, name.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var res = asm.GetManifestResourceStream(name))
                using (var f = File.Create(path))
                    res.CopyTo(f);
            }
        }
    }
}
