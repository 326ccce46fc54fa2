/*
 * Carries the settings for mailing a report: recipients, subject, body, file name and type, column
 * names, and two independent flags for sending as body or as attachment. Only the recipient list
 * is set up by the constructor; the other reference properties start null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace GingerEx.Utilities
{
    public class SendReportDetails
    {
        private List<string> mailIDList;
        public string CurrentReportType { get; set; }
        public string MailSubject { get; set; }
        public string ReportFileName { get; set; }
        public List<string> MailIDList
        {
            get { return mailIDList; }
            set { mailIDList = value; }
        }
        public FileType ReportFileType { get; set; }
        public string MailBody { get; set; }
        public Collection<string> ColumnNames { get; set; }
        public bool IsSendReportAsMailBody { get; set; }
        public bool IsSendReportAsAttachement { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SendReportDetails()
        {
            // MailIDList starts as an empty list, though its setter accepts any value, null
            // included.
            mailIDList = new List<string>();
        }
    }
}
