/*
 * Defines placeholder tokens for inputs, most wrapped in square brackets with a Macro_ prefix,
 * plus two lazily filled static collections. BuildInMacros lists the four tokens treated as built
 * in, and MacroDisplayNames maps date-range and Top N labels from Constants to the token each
 * stands for. GetCustomReportInputs returns, per report name, the extra inputs that report takes.
 * Both collections fill on first read and return the same shared instance, so a caller that
 * changes one changes what later callers see.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GingerEx.Utilities
{
    public class InputMacro
    {
        #region BuiltIn Macros
        public const string fromTime = "[Macro_fromTime]";
        public const string toTime = "[Macro_toTime]";
        public const string htServers = "[Macro_HT_Servers]";
        public const string ADServer = "[Macro_ADServer]";
        public const string ADCredential = "[Macro_ADCredential]";
        public const string EWSQuery = "[Macro_EWS_Query]";
        public const string Mailbox_User = "[Macro_Mailbox User]";
        public const string Distribution_Group = "[Macro_Distribution GroupName]";
        public const string Office365_Group = "[Macro_Office365 GroupName]";
        public const string Inactive_days = "[Macro_Inactive in last N days]";
        /// <summary>
        /// Unlike the others it has no square brackets, so it does not start with
        /// Constants.Macro_Prefix.
        /// </summary>
        public const string LicenseType = "Macro_License Type";

        public const string GEDomainName = "[GEMacro_DomainName]";
        public const string ActionObjects = "[ActionObjects]";
        public const string TargetObjects = "[TargetObjects]";
        public const string TargetArray = "[TargetArray]";
        public const string Identity = "[Identity]";
        #endregion

        private static List<String> _buildInMacros = new List<string>();
        public static List<String> BuildInMacros
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Filling only when empty means a list cleared by a caller is refilled on its next
                // read.
                if (_buildInMacros.Count == 0)
                {
                    _buildInMacros.Add(fromTime);
                    _buildInMacros.Add(toTime);
                    _buildInMacros.Add(htServers);
                    _buildInMacros.Add(Constants.Top_N);
                }
                return _buildInMacros;
            }
        }

        private static Dictionary<String, String> _macroDisplayNames = new Dictionary<string, string>();
        public static Dictionary<String, String> MacroDisplayNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The count check keeps Dictionary.Add from throwing on duplicate keys when this
                // getter runs again.
                if (_macroDisplayNames.Count == 0)
                {
                    // Both date labels resolve to the same fromTime token, while Top_N maps to
                    // itself.
                    _macroDisplayNames.Add(Constants.Last24Hours, InputMacro.fromTime);
                    _macroDisplayNames.Add(Constants.Yesterday, InputMacro.fromTime);
                    _macroDisplayNames.Add(Constants.Top_N, Constants.Top_N);
                }
                return _macroDisplayNames;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<String> GetCustomReportInputs(String reportName)
        {
            List<String> inputParams = new List<string>();
            switch (reportName)
            {
                // Only this report name adds an input; any other name, including null, falls to
                // default and returns an empty list.
                case "GetComputersWithRDP":
                    inputParams.Add(Constants.Top_N);
                    break;
                default:
                    break;
            }
            return inputParams;
        }
    }
}
