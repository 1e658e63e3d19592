// Stand-in for the Lync client (Microsoft.Lync.Model), which can't run here.
// Only what Form1 uses. What Lync knows is read from Contacts.txt beside the program, one address a line, tab-separated:
// the address, its type as the Lync server knows it (Enabled, NotEnabled, Invalid or Unknown), and optionally
// a group of the user's contact list that it is already in. Each change to the contact list prints a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Lync.Model
{
    public enum UnifiedCommunicationType { Unknown, Enabled, NotEnabled, Invalid }

    public enum ContactInformationType { EmailAddresses }

    public class LyncClient
    {
        private LyncClient() { }

        public ContactManager ContactManager { get; } = new ContactManager();

        /// <summary>
        /// The sideBySide argument is ignored and each call makes a new client that rereads
        /// Contacts.txt, whereas the real GetClient attaches to the Lync client already running.
        /// </summary>
        public static LyncClient GetClient(bool sideBySide)
        {
            return new LyncClient();
        }
    }

    public class ContactManager
    {
        private readonly Dictionary<string, Contact> contacts = new Dictionary<string, Contact>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Group.Group> groups = new List<Group.Group>();

        internal ContactManager()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Contacts.txt");
            foreach (string[] fields in File.ReadAllLines(file).Where(l => l.Length > 0).Select(l => l.Split('\t')))
            {
                var contact = new Contact(this, fields[0], (UnifiedCommunicationType)Enum.Parse(typeof(UnifiedCommunicationType), fields[1]));
                contacts[fields[0]] = contact;
                if (fields.Length > 2 && fields[2].Length > 0)
                {
                    Group.Group group = groups.SingleOrDefault(g => g.Name == fields[2]);
                    if (group == null)
                    {
                        group = new Group.Group(fields[2]);
                        groups.Add(group);
                    }
                    group.Contacts.Add(contact);
                }
            }
        }

        public IEnumerable<Group.Group> Groups
        {
            get { return groups; }
        }

        public Contact GetContactByUri(string uri)
        {
            string address = uri.StartsWith("sip:") ? uri.Substring(4) : uri;
            Contact contact;
            if (!contacts.TryGetValue(address, out contact))
            {
                contact = new Contact(this, address, UnifiedCommunicationType.NotEnabled);
                contacts.Add(address, contact);
            }
            return contact;
        }

        public IAsyncResult BeginAddGroup(string groupName, AsyncCallback callback, object state)
        {
            groups.Add(new Group.Group(groupName));
            Console.WriteLine("Group added: " + groupName);
            return Completed(callback, state);
        }

        public IAsyncResult BeginRemoveGroup(Group.Group group, AsyncCallback callback, object state)
        {
            groups.Remove(group);
            Console.WriteLine("Group removed: " + group.Name);
            return Completed(callback, state);
        }

        // Every change is made at once, on the caller's thread.
        internal static IAsyncResult Completed(AsyncCallback callback, object state)
        {
            var result = new TaskCompletionSource<object>(state);
            result.SetResult(null);
            callback?.Invoke(result.Task);
            return result.Task;
        }
    }

    public class Contact
    {
        private readonly ContactManager manager;
        private readonly string address;
        private readonly UnifiedCommunicationType type;

        internal Contact(ContactManager manager, string address, UnifiedCommunicationType type)
        {
            this.manager = manager;
            this.address = address;
            this.type = type;
        }

        public string Uri
        {
            get { return "sip:" + address; }
        }

        // Lync learns an address's type only by subscribing to it, that is once it is in a group.
        public UnifiedCommunicationType UnifiedCommunicationType
        {
            get { return manager.Groups.Any(g => g.Contains(this)) ? type : UnifiedCommunicationType.Unknown; }
        }

        public object GetContactInformation(ContactInformationType contactInformationType)
        {
            return new List<object> { address };
        }
    }
}

namespace Microsoft.Lync.Model.Group
{
    public class Group : IEnumerable<Contact>
    {
        internal readonly List<Contact> Contacts = new List<Contact>();

        internal Group(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public event EventHandler<GroupMemberChangedEventArgs> ContactAdded;

        public IAsyncResult BeginAddContact(Contact contact, AsyncCallback callback, object state)
        {
            Contacts.Add(contact);
            Console.WriteLine("Contact added to group " + Name + ": " + contact.Uri);
            ContactAdded?.Invoke(this, new GroupMemberChangedEventArgs(contact));
            return ContactManager.Completed(callback, state);
        }

        public IEnumerator<Contact> GetEnumerator()
        {
            return Contacts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GroupMemberChangedEventArgs : EventArgs
    {
        internal GroupMemberChangedEventArgs(Contact contact)
        {
            Contact = contact;
        }

        public Contact Contact { get; }
    }
}
