// Stand-in for IWshRuntimeLibrary, the Windows shell's COM library (Windows Script Host), which
// these machines lack. A shortcut's Save writes the shortcut file with what was set, a line each.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }

        string Arguments { get; set; }

        string IconLocation { get; set; }

        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut(pathLink);
        }

        private class Shortcut : IWshShortcut
        {
            private readonly string pathLink;

            public Shortcut(string pathLink)
            {
                this.pathLink = pathLink;
            }

            public string TargetPath { get; set; }

            public string Arguments { get; set; }

            public string IconLocation { get; set; }

            public void Save()
            {
                File.WriteAllLines(pathLink, new[] { "TargetPath=" + TargetPath, "Arguments=" + Arguments, "IconLocation=" + IconLocation });
            }
        }
    }
}
