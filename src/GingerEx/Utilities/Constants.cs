/*
 * Holds string constants shared across the program: display labels for date ranges, search, and
 * value choices; date formats; prefixes for task names and for macro and attribute placeholders;
 * and property or parameter names for mailbox, license, forwarding and quota settings. Some are
 * used elsewhere in this code: Last24Hours, Yesterday and Top_N are keys of
 * InputMacro.MacroDisplayNames, Top_N is also a built-in macro, and ELREVAN_GingerEx_Task_ is the
 * prefix of scheduled-task names.
 */
namespace GingerEx.Utilities
{
    public class Constants
    {
        #region Datetime Macros
        /// <summary>
        /// Last24Hours and Yesterday are also keys of InputMacro.MacroDisplayNames.
        /// </summary>
        public const string Last24Hours = "Last 24 Hours";
        public const string Yesterday = "Yesterday";
        public const string Last7Days = "Last 7 Days";
        public const string LastWeek = "Last Week";
        public const string Last30Days =  "Last 30 Days";
        public const string LastMonth = "Last Month";
        #endregion

        public const string text_Search = "Search...";
        public const string text_Clear  = "Clear";
        public const string ElreVanGingerEx  = "GingerEx for Office 365";

        /// <summary>
        /// Day first with a 24-hour clock; it differs from PsDateFormat only in day and month
        /// order, so using the wrong one swaps the two for any day up to 12.
        /// </summary>
        public const string DateFormat = "dd-MM-yyyy HH:mm:ss";
        public const string PsDateFormat = "MM-dd-yyyy HH:mm:ss";
        /// <summary>
        /// Year first, so formatted values sort as text in time order.
        /// </summary>
        public const string AccessDBDateFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// The fixed lead-in PowerShell puts on errors raised under a Stop preference, with inner
        /// quotes escaped and a trailing colon kept.
        /// </summary>
        public const string PowershellError = "Command execution stopped because the preference variable \"ErrorActionPreference\" or common parameter is set to Stop:";
        
        /// <summary>
        /// ScheduleTaskUtil.GetTaskName appends a GETask member name to this, with the trailing
        /// underscore as separator.
        /// </summary>
        public const string ELREVAN_GingerEx_Task_ = "ELREVAN_GingerEx_Task_";
        public const string Top_N = "Top N";
        /// <summary>
        /// Matches the start of most InputMacro tokens such as "[Macro_fromTime]", but not
        /// InputMacro.LicenseType, which has no bracket, nor "[GEMacro_DomainName]".
        /// </summary>
        public const string Macro_Prefix = "[Macro_";
        public const string Attr_prefix = "[Attr_";
        public const string GXUnique_Prefix = "GXUnique";
        
        public const string ForestNodeText = "Entire Directory";
        public const string NotAllowedContainer = "System";
        public const string StartsWith = "Starts With";
        public const string Contains = "Contains";
        public const string EndWith = "Ends With";

        /// <summary>
        /// InputMacro has constants with the same names but bracketed macro values, so the two sets
        /// are not interchangeable.
        /// </summary>
        public const string Mailbox_User = "MailboxInfo";
        public const string Distribution_Group = "DistributionGroup";
        public const string Office365_Group = "Office365Group";
        public const string NewStr = "New...";
        public const string CustomStr = "Custom";

        //Mailbox Management
        public const string DisplayName = "DisplayName";
        public const string UserPrincipalName = "UserPrincipalName";
        public const string ID = "ID";
        public const string TargetType = "TargetType";
        public const string Access = "Access";
        public const string FullAccess = "FullAccess";
        public const string SendAs = "SendAs";
        public const string GrantSendOnBehalfTo = "GrantSendOnBehalfTo";

        //License Management
        public const string AccountSkuId = "AccountSkuId";
        public const string UsersBasedOnLicense = "Users based on License";

        /// <summary>
        /// The angle brackets set these choices apart from ordinary values such as Allowed and
        /// Blocked.
        /// </summary>
        public const string UseExistingValue = "<Use Existing Value>";
        public const string SelectValue = "<Select Value>";
        public const string NotSupported = "<Not Supported>";
        public const string Allowed = "Allowed";
        public const string Blocked = "Blocked";
        public const string NotImported = "<Not Imported>";
        public const string Add = "Add";
        public const string Remove = "Remove";

        //Diable Activesync
        public const string AllComputers = "AllComputers";
        /// <summary>
        /// These three are distinct values for one setting: all computers, private computers only,
        /// or none.
        /// </summary>
        public const string PrivateComputersOnly = "PrivateComputersOnly";
        public const string NoComputers = "NoComputers";

        public const string IssueWarningQuota = "IssueWarningQuota";
        public const string ProhibitSendQuota = "ProhibitSendQuota";
        public const string ProhibitSendReceiveQuota = "ProhibitSendReceiveQuota";
        public const string MaxReceiveSize = "MaxReceiveSize";
        public const string MaxSendSize = "MaxSendSize";
        public const string RulesQuota = "RulesQuota";
        public const string ForwardingAddress = "ForwardingAddress";
        public const string String = "String";
        public const string Size = "Size";
        /// <summary>
        /// Lowercase, unlike its neighbours; ordinary string equality against it is case-sensitive.
        /// </summary>
        public const string Unlimited = "unlimited";
        public const string EmailAddresses = "EmailAddresses";
        public const string DeliverToMailboxAndForward = "DeliverToMailboxAndForward";
        public const string UseDatabaseQuotaDefaults = "UseDatabaseQuotaDefaults";

        public const string DomainName = "DomainName";
        /// <summary>
        /// SingleDomain and MultiDomain below are the two values paired with this name.
        /// </summary>
        public const string NumberOfDomains ="NumberOfDomains";
        public const string SingleDomain = "SingleDomain";
        public const string MultiDomain = "MultiDomain";

        // App Name for each Tab
        public const string LicenseManagement = "LicenseManagement";
        public const string GroupManagement = "GroupManagement";
        public const string LogonActivity = "LogonActivity";

    }
}
