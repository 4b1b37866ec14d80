/*
 * Keeps named string settings in appsettings.xml as <setting name value/> elements. The list loads
 * the whole file when it is built. setSetting changes or adds one entry and then rewrites the file
 * at once, while getSetting returns the first entry with a matching name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;

namespace smartdialer
{
    public class setting
    {
        public setting(XElement xElement)
        {
            // Both attributes must exist, or reading .Value throws while loading.
            this.name = xElement.Attribute("name").Value;
            this.value = xElement.Attribute("value").Value;
        }

        internal setting(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public string
            name,
            value;

        public XElement info
        {
            get
            {
                return new XElement("setting", new XAttribute("name", name), new XAttribute("value", value));
            }
        }
    }
    public class settings : List<setting>
    {
        const string xmlfile = "appsettings.xml";

        public settings()
        {
            Load();
        }

        public void Load()
        {
            var f = IsolatedStorageFile.GetUserStoreForApplication();
            XDocument l = null;
            IsolatedStorageFileStream ms = null;
            if (f.FileExists(xmlfile))
            {
                ms = new IsolatedStorageFileStream(xmlfile, FileMode.Open, f);
                // Unlike the contact and favourite lists, a malformed file is not replaced; the
                // parse exception leaves Load, here while App builds its static settings.
                try { l = XDocument.Load(ms); }
                finally { ms.Close(); }
            }
            else 
            {
                l = new XDocument(new XElement("settings"));
                ms = new IsolatedStorageFileStream(xmlfile, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
                l.Save(ms);
                ms.Close();
            }

            var _settings =
                from s in l.Descendants("setting")
                select new setting(s);

            // Clearing first makes a second Load replace the entries rather than duplicate them.
            Clear();
            this.AddRange(_settings);
        }

        void Save()
        {
            try
            {
                XElement l =
                    new XElement("settings",
                            from p in this
                            select p.info);
                var ms = new IsolatedStorageFileStream(xmlfile, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
                try { l.Save(ms); }
                finally { ms.Close(); }
            }
            catch(Exception ex)
            {
                // A failed write is reported to the user instead of being swallowed.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns null for a missing name, which App's "cil" check relies on to tell a name never
        /// set from a stored value.
        /// </summary>
        public string getSetting(string name)
        {
            foreach (setting s in this)
                if (s.name == name) return s.value;
            return null;
        }
        /// <summary>
        /// This is the same lookup, but a missing name yields defval instead of null.
        /// </summary>
        public string getSetting(string name, string defval)
        {
            foreach (setting s in this)
                if (s.name == name) return s.value;
            return defval;
        }
        /// <summary>
        /// Every call writes the whole file, even when the value is unchanged.
        /// </summary>
        public void setSetting(string name, string value)
        {
            foreach (setting s in this)
                if (s.name == name)
                {
                    s.value = value;
                    Save();
                    return;
                }
            Add(new setting(name,value));
            Save();
        }
    }
}
