// Stand-in for the wsdd: protocol helper (wsddph.exe) that WsddphHelper registers and starts:
// it appends each link it is started with to wsddph.log beside itself, and does nothing else.
using System.IO;
using System.Reflection;

namespace wsddph
{
    static class Program
    {
        static void Main(string[] args)
        {
            var log = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "wsddph.log");
            File.AppendAllLines(log, args);
        }
    }
}
