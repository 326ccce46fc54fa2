// Stand-in for GingerExInstaller.exe, another program of the product that is not in this
// repository. It records the argument it was given, a line per start, in GingerExInstaller.log
// beside itself.
using System;
using System.IO;
using System.Reflection;

namespace GingerExInstaller
{
    static class Program
    {
        static void Main(string[] args)
        {
            string log = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GingerExInstaller.log");
            File.AppendAllText(log, string.Join(" ", args) + Environment.NewLine);
        }
    }
}
