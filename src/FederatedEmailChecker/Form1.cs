/*
 * Reads the default Outlook Inbox on a background thread and lists each distinct sender's name and
 * SMTP address, then uses the Lync client's contact manager to label each address and, if asked,
 * add the federated ones to a Lync group. Form1_Load starts the scan in GetEmailAddresses, which
 * sends every list and progress-bar change back to the UI thread through the InvokeRequired
 * helpers and enables the Start button when it finishes. btnStart_Click looks up or creates the
 * group, labels each row, and sends contacts of unknown type into the group so group_ContactAdded
 * can label them later through FindItemByEmailAndUpdateStatus. Rows judged federated keep their
 * Contact in Tag, which btnAddToLync_Click reads to add them to the group.
 */
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Group;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace FederatedEmailChecker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Name of the Lync group that FindOrCreateGroup looks up or creates; it must match
        /// exactly, with case.
        /// </summary>
        private const string GROUP_NAME = "EZ Federation Check";
        /// <summary>
        /// This runs when Form1 is constructed, before InitializeComponent, so building the form
        /// needs a Lync client.
        /// </summary>
        private LyncClient client = LyncClient.GetClient(false);
        private List<string> addedEmails = new List<string>();
        /// <summary>
        /// Set by FindOrCreateGroup; both button handlers call that first and then use this field.
        /// </summary>
        private Group group;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The scan runs on its own thread so the form stays responsive; that thread catches its
        /// own exceptions, so this try only covers setup and thread start.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                lstContacts.Columns[0].Width = 345;
                lstContacts.Columns[1].Width = 345;
                lstContacts.Columns[2].Width = 250;

                Thread t = new Thread(GetEmailAddresses);
                t.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Form_Load: " + ex.Message);
            }
        }

        private void GetEmailAddresses()
        {
            try
            {
                Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.Application();
                Microsoft.Office.Interop.Outlook.MAPIFolder inbox = app.Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

                // The maximum is the count of all Inbox items, not just mail, because Increment
                // runs once per item of any kind, so the bar fills exactly when the loop ends.
                SetMaximum(inbox.Items.Count);

                foreach (object item in inbox.Items)
                {
                    // Items that are not MailItem become null here, are skipped and still count
                    // toward progress.
                    var mail = item as Microsoft.Office.Interop.Outlook.MailItem;

                    if (mail != null)
                    {
                        string smtp = GetSenderSMTPAddress(mail);

                        if (smtp != null)
                        {
                            // Compared in lower case so duplicates that differ only in case are
                            // dropped.
                            if (!addedEmails.Contains(smtp.ToLower()))
                            {
                                AddContact(mail.SenderName, smtp);
                                addedEmails.Add(smtp.ToLower());
                            }
                        }
                    }

                    Increment();
                }

                // Reached only if the scan ends without an exception; otherwise the Start button
                // stays disabled.
                EnableStartButton();
            }
            catch (Exception ex)
            {
                MessageBox.Show("GetEmailAddresses: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs again on the UI thread through Invoke when called from the scan thread; Invoke
        /// blocks the caller until the UI thread has run it.
        /// </summary>
        private void EnableStartButton()
        {
            if (this.btnStart.InvokeRequired)
            {
                btnStart.Invoke(new Action(() => this.EnableStartButton()));
            }
            else
            {
                btnStart.Enabled = true;
            }
        }

        private void EnableAddButton()
        {
            if (this.btnAddToLync.InvokeRequired)
            {
                btnAddToLync.Invoke(new Action(() => this.EnableAddButton()));
            }
            else
            {
                btnAddToLync.Enabled = true;
            }
        }

        /// <summary>
        /// Gets a sender's SMTP address: for Exchange ("EX") senders it comes from the ExchangeUser
        /// or the address entry's property accessor, and for other senders SenderEmailAddress is
        /// used as is. Null comes back when the sender or Exchange user can't be resolved, and
        /// GetEmailAddresses then skips the mail.
        /// </summary>
        private String GetSenderSMTPAddress(Microsoft.Office.Interop.Outlook.MailItem mail)
        {
            try
            {
                string PR_SMTP_ADDRESS = @"http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

                if (mail == null)
                {
                    throw new ArgumentNullException();
                }
                if (mail.SenderEmailType == "EX")
                {
                    Microsoft.Office.Interop.Outlook.AddressEntry sender =
                        mail.Sender;
                    if (sender != null)
                    {
                        //Now we have an AddressEntry representing the Sender
                        if (sender.AddressEntryUserType ==
                            Microsoft.Office.Interop.Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry
                            || sender.AddressEntryUserType ==
                            Microsoft.Office.Interop.Outlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
                        {
                            //Use the ExchangeUser object PrimarySMTPAddress
                            Microsoft.Office.Interop.Outlook.ExchangeUser exchUser =
                                sender.GetExchangeUser();
                            if (exchUser != null)
                            {
                                return exchUser.PrimarySmtpAddress;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            // Exchange entries that are neither local nor remote users are read
                            // through the property accessor with the schema tag above, cast to
                            // string.
                            return (string)sender.PropertyAccessor.GetProperty(PR_SMTP_ADDRESS);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return mail.SenderEmailAddress;
                }
            }
            catch (Exception ex)
            {
                // On any failure a message box appears, on the scan thread, and the raw
                // SenderEmailAddress is used instead.
                MessageBox.Show("GetSenderSMTPAddress: " + ex.Message);
                return mail.SenderEmailAddress;
            }
        }

        /// <summary>
        /// Adds a row with the name as its text and the address as the first subitem; a third,
        /// status column is added later by the labelling code. The list sorts ascending, so rows
        /// are ordered by name.
        /// </summary>
        private void AddContact(string name, string email)
        {
            if (this.lstContacts.InvokeRequired)
            {
                lstContacts.Invoke(new Action(() => this.AddContact(name, email)));
            }
            else
            {
                ListViewItem li = new ListViewItem(name);
                li.SubItems.Add(email);

                lstContacts.Items.Add(li);
            }
        }

        /// <summary>
        /// Steps the bar by one and hides it once it reaches the maximum; with an empty Inbox the
        /// maximum is 0, Increment never runs, and the bar stays shown.
        /// </summary>
        private void Increment()
        {
            if (this.progressBar.InvokeRequired)
            {
                progressBar.Invoke(new MethodInvoker(Increment));
            }
            else
            {
                progressBar.Increment(1);
                if (progressBar.Value >= progressBar.Maximum)
                {
                    progressBar.Hide();
                }
            }
        }

        private void SetMaximum(int max)
        {
            if (this.progressBar.InvokeRequired)
            {
                progressBar.Invoke(new Action(() => this.SetMaximum(max)));
            }
            else
            {
                this.progressBar.Maximum = max;
                this.progressBar.Show();
            }
        }

        /// <summary>
        /// Sets the status column: a row with three subitems (name, address, status) gets its third
        /// one overwritten, and any other row has a status appended.
        /// </summary>
        private void UpdateStatus(ListViewItem li, string status)
        {
            if (this.lstContacts.InvokeRequired)
            {
                lstContacts.Invoke(new Action(() => this.UpdateStatus(li, status)));
            }
            else
            {
                if (li.SubItems.Count == 3)
                {
                    li.SubItems[2].Text = status;
                }
                else
                    li.SubItems.Add(status);
            }
        }

        /// <summary>
        /// Callback for BeginAddGroup is empty; FindOrCreateGroup notices the new group by polling.
        /// </summary>
        private void GroupCreated(IAsyncResult result)
        {
        }

        /// <summary>
        /// SingleOrDefault throws if more than one group has this name. If none exists, a group is
        /// requested and the list is re-read every 50 ms with no time limit, blocking the calling
        /// thread until the group appears.
        /// </summary>
        private void FindOrCreateGroup()
        {
            group = client.ContactManager.Groups.SingleOrDefault(g => g.Name == GROUP_NAME);
            if (group == null)
            {
                client.ContactManager.BeginAddGroup(GROUP_NAME, GroupCreated, null);
            }

            while (group == null)
            {
                Thread.Sleep(50);
                group = client.ContactManager.Groups.SingleOrDefault(g => g.Name == GROUP_NAME);
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                FindOrCreateGroup();

                // This handler labels contacts whose type is only known once they join the group.
                group.ContactAdded += new EventHandler<GroupMemberChangedEventArgs>(group_ContactAdded);

                foreach (ListViewItem li in lstContacts.Items)
                {
                    string email = li.SubItems[1].Text;

                    if (!string.IsNullOrEmpty(email))
                    {
                        // Each row's type is looked up from its address; the status is added as a
                        // new subitem, the row's third column.
                        Contact contact = client.ContactManager.GetContactByUri(email);
                        switch (contact.UnifiedCommunicationType)
                        {
                            case UnifiedCommunicationType.Enabled:
                                li.SubItems.Add("Federated");

                                li.BackColor = Color.LightGreen;
                                // The Contact is kept on the row so btnAddToLync_Click can find
                                // the federated rows.
                                li.Tag = contact;
                                break;
                            case UnifiedCommunicationType.Invalid:
                                li.SubItems.Add("Invalid");
                                break;
                            case UnifiedCommunicationType.NotEnabled:
                                li.SubItems.Add("Not Enabled");
                                break;
                            case UnifiedCommunicationType.Unknown:
                                // Contacts of unknown type are added to the group if not already
                                // in it, with the row as state; their label comes later from
                                // group_ContactAdded.
                                Contact c = group.SingleOrDefault(x => x.Uri == contact.Uri);
                                if (c == null)
                                {
                                    group.BeginAddContact(contact, new AsyncCallback(ContactAdded), li);
                                }
                                break;
                        }
                    }
                }

                // The group is removed with no callback, which is why btnAddToLync_Click calls
                // FindOrCreateGroup again.
                client.ContactManager.BeginRemoveGroup(group, null, null);

                EnableAddButton();
            }
            catch(Exception ex)
            {
                MessageBox.Show("Start: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds each row holding a Contact unless a contact with the same Uri is already in any
        /// group. The count is of adds started, not finished, since the message shows before any
        /// callback.
        /// </summary>
        private void btnAddToLync_Click(object sender, EventArgs e)
        {
            FindOrCreateGroup();
            int count = 0;
            foreach (ListViewItem li in lstContacts.Items)
            {
                if (li.Tag != null && li.Tag is Contact)
                {
                    Contact contact = (Contact)li.Tag;

                    // SelectMany flattens every group's contacts so membership anywhere counts.
                    Contact c = client.ContactManager.Groups.SelectMany(g => g).FirstOrDefault(x => x.Uri == contact.Uri);
                    if (c == null)
                    {
                        group.BeginAddContact(contact, new AsyncCallback(ContactAdded), li);
                        count++;
                    }
                }
            }

            MessageBox.Show("Added " + count.ToString() + " federated contacts to Lync");
        }

        /// <summary>
        /// May be raised off the UI thread; the first email address of the added contact is passed
        /// to the UI-thread lookup, and a cast failure lands in the catch.
        /// </summary>
        private void group_ContactAdded(object sender, GroupMemberChangedEventArgs e)
        {
            try
            {
                var email = (List<object>)e.Contact.GetContactInformation(ContactInformationType.EmailAddresses);

                if (email != null && email.Count > 0)
                {
                    FindItemByEmailAndUpdateStatus(email[0].ToString(), e.Contact);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("ContactAdded: " + ex.Message);
            }
        }

        private void FindItemByEmailAndUpdateStatus(string email, Contact contact)
        {
            if (lstContacts.InvokeRequired)
            {
                lstContacts.Invoke(new Action(() => FindItemByEmailAndUpdateStatus(email, contact)));
            }
            else
            {
                if (!string.IsNullOrEmpty(email))
                {
                    // Searches row text and subitems from index 0 and returns the first row whose
                    // text begins with the address.
                    ListViewItem li = lstContacts.FindItemWithText(email, true, 0);
                    if (li != null)
                    {
                        switch (contact.UnifiedCommunicationType)
                        {
                            case UnifiedCommunicationType.Enabled:
                                // Labelled "Enabled" here, where btnStart_Click writes "Federated"
                                // for the same type; both store the Contact in Tag.
                                li.SubItems.Add("Enabled");
                                li.BackColor = Color.LightGreen;
                                li.Tag = contact;
                                break;
                            case UnifiedCommunicationType.Invalid:
                                li.SubItems.Add("Invalid");
                                break;
                            case UnifiedCommunicationType.NotEnabled:
                                li.SubItems.Add("Not Enabled");
                                break;
                            case UnifiedCommunicationType.Unknown:
                                li.SubItems.Add("Unknown");
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty callback for BeginAddContact; results come through group_ContactAdded instead.
        /// </summary>
        private void ContactAdded(IAsyncResult result)
        {
        }

        private void FindContact(IAsyncResult result)
        {
        }
    }
}
