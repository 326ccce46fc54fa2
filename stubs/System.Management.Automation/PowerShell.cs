// Stand-in for System.Management.Automation (Windows PowerShell), which these machines lack. Invoke
// hands the pipeline to the real PowerShell, `pwsh` on the PATH (the dotnet tool PowerShell), and
// returns its output lines.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace System.Management.Automation
{
    public sealed class PowerShell
    {
        private readonly List<string> pipeline = new List<string>();
        private Process process;

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public PowerShell AddScript(string script)
        {
            pipeline.Add(script);
            return this;
        }

        public PowerShell AddCommand(string cmdlet)
        {
            pipeline.Add(cmdlet);
            return this;
        }

        /// <summary>
        /// Unlike the real PowerShell, which runs the pipeline in its own runspace and returns live
        /// objects, this stub starts a pwsh process and wraps each non-empty output line as a
        /// string.
        /// </summary>
        public Collection<PSObject> Invoke()
        {
            string command = Convert.ToBase64String(Encoding.Unicode.GetBytes(string.Join(" | ", pipeline)));
            ProcessStartInfo startInfo = new ProcessStartInfo("pwsh", "-NoProfile -NonInteractive -EncodedCommand " + command)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            process = Process.Start(startInfo);
            // Errors are not output: they are read and dropped.
            process.BeginErrorReadLine();
            string[] lines = process.StandardOutput.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            process.WaitForExit();
            return new Collection<PSObject>(lines.Select(line => new PSObject(line)).ToList());
        }

        public void Stop()
        {
            if (process != null && !process.HasExited)
            {
                process.Kill();
            }
        }
    }

    public class PSObject
    {
        private readonly object baseObject;

        public PSObject(object obj)
        {
            baseObject = obj;
        }

        public override string ToString()
        {
            return baseObject.ToString();
        }
    }
}
