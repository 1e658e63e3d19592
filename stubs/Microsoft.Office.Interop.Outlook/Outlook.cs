// Stand-in for Microsoft Outlook (Microsoft.Office.Interop.Outlook), which can't run here.
// Only what Form1 uses: the inbox is read from Inbox.txt beside the program, one mail a line, tab-separated:
// SenderName, SenderEmailType (SMTP or EX), SenderEmailAddress, and for EX senders the
// AddressEntryUserType by name and the sender's SMTP address (left empty where it resolves to nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderInbox }

    public enum OlAddressEntryUserType
    {
        olExchangeUserAddressEntry,
        olExchangeRemoteUserAddressEntry,
        olExchangeAgentAddressEntry
    }

    public class Application
    {
        public NameSpace Session { get; } = new NameSpace();
    }

    public class NameSpace
    {
        /// <summary>
        /// FolderType is ignored and every call builds a new folder from Inbox.txt, while real
        /// Outlook returns the existing default folder of that type.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            var inbox = new MAPIFolder();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Inbox.txt");
            inbox.Items.AddRange(File.ReadAllLines(file).Where(l => l.Length > 0).Select(l => new MailItem(l.Split('\t'))));
            return inbox;
        }
    }

    public class MAPIFolder
    {
        public Items Items { get; } = new Items();
    }

    /// <summary>
    /// A zero-based list here, whereas Outlook's Items collection is indexed from 1.
    /// </summary>
    public class Items : List<object>
    {
    }

    public class MailItem
    {
        public MailItem(string[] fields)
        {
            SenderName = fields[0];
            SenderEmailType = fields[1];
            SenderEmailAddress = fields[2];
            if (fields.Length > 3 && fields[3].Length > 0)
            {
                Sender = new AddressEntry((OlAddressEntryUserType)Enum.Parse(typeof(OlAddressEntryUserType), fields[3]), fields.Length > 4 && fields[4].Length > 0 ? fields[4] : null);
            }
        }

        public string SenderName { get; }
        public string SenderEmailType { get; }
        public string SenderEmailAddress { get; }
        public AddressEntry Sender { get; }
    }

    public class AddressEntry
    {
        private readonly string smtp;

        public AddressEntry(OlAddressEntryUserType type, string smtp)
        {
            AddressEntryUserType = type;
            this.smtp = smtp;
            PropertyAccessor = new PropertyAccessor(smtp);
        }

        public OlAddressEntryUserType AddressEntryUserType { get; }
        public PropertyAccessor PropertyAccessor { get; }

        public ExchangeUser GetExchangeUser()
        {
            return smtp == null ? null : new ExchangeUser { PrimarySmtpAddress = smtp };
        }
    }

    public class ExchangeUser
    {
        public string PrimarySmtpAddress { get; set; }
    }

    public class PropertyAccessor
    {
        private const string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";
        private readonly string smtp;

        public PropertyAccessor(string smtp) { this.smtp = smtp; }

        public object GetProperty(string SchemaName)
        {
            return SchemaName == PR_SMTP_ADDRESS ? smtp : null;
        }
    }
}
