/*
 * Holds one mailbox's audit settings, the user name, whether auditing is on, and admin, delegate
 * and owner lists, with the constructor starting the name and lists empty rather than null and
 * AuditEnabled false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GingerEx.Utilities
{
    public class MailBoxAccessAudit
    {
        public string UserName;
        public bool AuditEnabled;
        public List<string> AuditAdmin;
        public List<string> AuditDelegate;
        public List<string> AuditOwner;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MailBoxAccessAudit()
        {
            UserName = String.Empty;
            AuditAdmin = new List<string>();
            AuditDelegate = new List<string>();
            AuditOwner = new List<string>();
        }
    }
}
