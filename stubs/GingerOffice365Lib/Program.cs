// Stand-in for GingerOffice365Lib.dll, the macro converter: another program of the product that is
// not in this repository. It records where it runs from and the arguments it was given, a line per
// start, in GingerOffice365Lib.log beside itself.
using System;
using System.IO;
using System.Reflection;

namespace GingerOffice365Lib
{
    static class Program
    {
        static void Main(string[] args)
        {
            string location = Assembly.GetExecutingAssembly().Location;
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(location), "GingerOffice365Lib.log"), location + " " + string.Join(" ", args) + Environment.NewLine);
        }
    }
}
