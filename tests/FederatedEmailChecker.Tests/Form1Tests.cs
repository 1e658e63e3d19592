/*
 * Runs Form1 end to end against the stub Lync and Outlook classes and checks the contact list and
 * the Lync groups it ends with. StartAndWaitForInbox shows a new form and pumps window messages
 * until btnStart is enabled, which each test treats as the point where the sender list is ready.
 * The tests then read lstContacts rows by column, press buttons with PerformClick, and in the last
 * test read the form's private client field to inspect the groups it changed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Lync.Model;
using Xunit;

namespace FederatedEmailChecker.Tests
{
    // Each test runs Form1 as the program does, on the sample Inbox.txt and Contacts.txt of stubs/.
    public class Form1Tests
    {
        private static Form1 StartAndWaitForInbox()
        {
            var form = new Form1();
            form.Show();
            // Gives up after 30 seconds, so a form that never enables btnStart fails the assert
            // below instead of hanging the run.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (!form.Controls["btnStart"].Enabled && DateTime.Now < deadline)
            {
                // The test thread runs no message loop of its own, so without DoEvents nothing
                // queued for the form's window would be handled.
                Application.DoEvents();
            }
            Assert.True(form.Controls["btnStart"].Enabled, "Find Federated Contacts was never enabled");
            return form;
        }

        private static ListView Contacts(Form1 form)
        {
            return (ListView)form.Controls["lstContacts"];
        }

        [Fact]
        public void Load_ListsEachDistinctSenderAsSmtpOnce()
        {
            using (Form1 form = StartAndWaitForInbox())
            {
                var rows = Contacts(form).Items.Cast<ListViewItem>().Select(li => li.Text + " " + li.SubItems[1].Text);

                Assert.Equal(new[]
                {
                    "Alice Smith alice@contoso.com",
                    "Bob Jones bob@fabrikam.com",
                    "Carol White carol@example.org",
                    "Dave Brown dave@invalid.example",
                    "Erin Black erin@contoso.com",
                    "Help Desk helpdesk@contoso.com",
                }, rows);
                Assert.False(form.Controls["progressBar"].Visible);
            }
        }

        [Fact]
        public void FindFederatedContacts_ShowsLyncStateOfEachAddress()
        {
            using (Form1 form = StartAndWaitForInbox())
            {
                ((Button)form.Controls["btnStart"]).PerformClick();

                // A " green" suffix is added only when BackColor is LightGreen, the one colour the
                // test tells apart.
                var rows = Contacts(form).Items.Cast<ListViewItem>()
                    .Select(li => li.SubItems[1].Text + " " + li.SubItems[2].Text + (li.BackColor == Color.LightGreen ? " green" : ""));

                Assert.Equal(new[]
                {
                    "alice@contoso.com Federated green",
                    "bob@fabrikam.com Enabled green",
                    "carol@example.org Not Enabled",
                    "dave@invalid.example Invalid",
                    "erin@contoso.com Enabled green",
                    "helpdesk@contoso.com Not Enabled",
                }, rows);
                Assert.True(form.Controls["btnAddToLync"].Enabled);
            }
        }

        [Fact]
        public void AddToLync_AddsGreenRowsNotYetInLyncToItsContactList()
        {
            using (Form1 form = StartAndWaitForInbox())
            using (var closeMessage = new Timer { Interval = 100 })
            {
                ((Button)form.Controls["btnStart"]).PerformClick();
                // The timer ticks only while some message loop runs, such as a modal form's, and
                // then closes every open form except the main one, so a form opened by the click
                // cannot keep PerformClick from returning.
                closeMessage.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
                closeMessage.Start();
                ((Button)form.Controls["btnAddToLync"]).PerformClick();

                // Reflection reads the very LyncClient the form used; calling GetClient again
                // would build a separate stub manager.
                var client = (LyncClient)typeof(Form1).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var groups = client.ContactManager.Groups.Select(g => g.Name + ": " + string.Join(" ", g.Select(c => c.Uri)));

                Assert.Equal(new[]
                {
                    "Friends: sip:alice@contoso.com",
                    "EZ Federation Check: sip:bob@fabrikam.com sip:erin@contoso.com",
                }, groups);
            }
        }
    }
}
