/*
 * Keeps the contact list as an observable collection backed by contacts.xml in isolated storage.
 * The constructor turns each "cont" element into a _contact. AddAndSave rewrites the whole file
 * from every item's info element.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;

namespace smartdialer
{
    /// <summary>
    /// manage phone contacts
    /// </summary>
    public class _contacts:ObservableCollection<_contact>
    {
        const string xmlfile = "contacts.xml";

        public _contacts()
        {
            this.Load();
        }

        public void Load()
        {
            var f = IsolatedStorageFile.GetUserStoreForApplication();
            XDocument l = null;
            IsolatedStorageFileStream ms = null;
            // An unreadable file falls back to an empty root, so loading yields no contacts
            // instead of throwing.
            if (f.FileExists(xmlfile))
            {
                ms = new IsolatedStorageFileStream(xmlfile, FileMode.Open, f);
                try { l = XDocument.Load(ms); }
                catch { l = new XDocument(new XElement("contacts")); }
                ms.Close();
            }
            else
            {
                l = new XDocument(new XElement("contacts"));
                ms = new IsolatedStorageFileStream(xmlfile, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
                // A missing file is created with an empty root, and the "th" folder is created
                // next to it.
                IsolatedStorageFile.GetUserStoreForApplication().CreateDirectory("th");
                l.Save(ms);
                ms.Close();
            }

            // Items are appended to whatever the collection already holds; nothing is cleared
            // first.
            l.Descendants("cont").ToList().
                ForEach(x =>
                    this.Add(new _contact(x)));

        }

        public void Save()
        {
            try
            {
                XElement l =
                    new XElement("contacts",
                            from p in this
                            select p.info);
                // FileMode.Create overwrites the file with exactly the current items; any error is
                // swallowed.
                var ms = new IsolatedStorageFileStream(xmlfile, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
                try { l.Save(ms); }
                finally { ms.Close(); }
            }
            catch { }
        }


        public _contact
            getContact(int ID)
        {
            // A linear scan returns the first item with this ID, or null when none matches.
            foreach (_contact cmd in this)
            {
                if (cmd.ID == ID)
                    return cmd;
            }
            return null;
        }

        public void AddAndSave(_contact cmd)
        {
            this.Add(cmd);
            this.Save();
        }
    }
}
