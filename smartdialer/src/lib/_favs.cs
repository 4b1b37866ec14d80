/*
 * Stores favourite entries in favs.xml, the same way the contact list uses contacts.xml. Each
 * Favorite round-trips through a <fav ID favaction order/> element: the XElement constructor reads
 * it back and info writes it out. FavoriteList loads all such elements when it is constructed, and
 * AddAndSave appends one item and rewrites the whole file. Edits to existing items reach the file
 * only through a later Save.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;

namespace smartdialer
{
    public class Favorite : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string
            ID { get; set; }
        /// <summary>
        /// This is a public field with no change notification, unlike favaction.
        /// </summary>
        public int
            order;
        private int
            _favaction;
        public int
            favaction
        {
            get { return _favaction; }
            // Assigning through the property notifies bindings, but the constructors set the
            // backing field directly and raise nothing.
            set { _favaction = value; RaisePropertyChanged("favaction"); }
        }

        /// <summary>
        /// 常规构造
        /// </summary>
        public Favorite(string _ID, int _favaction, int order)
        {
            ID = _ID;
            this._favaction = _favaction;
            this.order = order;
        }

        /// <summary>
        /// 从<fav .../>读取 用于反序列化
        /// </summary>
        /// <param name="xElement"></param>
        public Favorite(XElement xElement)
        {
            // All three attributes must be present, and favaction and order must parse as
            // integers. Otherwise this constructor throws, and FavoriteList.Load does not catch
            // it.
            ID = xElement.Attribute("ID").Value;
            this._favaction = System.Convert.ToInt32(xElement.Attribute("favaction").Value);
            this.order = System.Convert.ToInt32(xElement.Attribute("order").Value);
        }


        /// <summary>
        /// 用于序列化
        /// </summary>
        public XElement info
        {
            get
            {
                // The element shape matches what the XElement constructor reads. For example, ID
                // "12", favaction 1 and order 3 give <fav ID="12" favaction="1" order="3" />.
                return new XElement("fav",
                            new XAttribute("ID", ID),
                            new XAttribute("favaction", this._favaction),
                            new XAttribute("order", this.order.ToString() )
                       );
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class FavoriteList : ObservableCollection<Favorite>
    {
        const string xmlfile = "favs.xml";

        public FavoriteList()
        {
            this.Load();
        }

        public void Load()
        {
            var f = IsolatedStorageFile.GetUserStoreForApplication();
            XDocument l = null;
            IsolatedStorageFileStream ms = null;
            if (f.FileExists(xmlfile))
            {
                ms = new IsolatedStorageFileStream(xmlfile, FileMode.Open, f);
                // A corrupt file is replaced by an empty root in memory only; the file itself
                // stays as it is until the next Save overwrites it.
                try { l = XDocument.Load(ms); }
                catch { l = new XDocument(new XElement("favs")); }
                ms.Close();
            }
            else
            {
                l = new XDocument(new XElement("favs"));
                ms = new IsolatedStorageFileStream(xmlfile, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
                l.Save(ms);
                ms.Close();
            }

            // Items are added to the existing ones without clearing.
            l.Descendants("fav").ToList().
                ForEach(x =>
                    this.Add(new Favorite(x)));
        }

        public void Save()
        {
            try
            {
                XElement l =
                    new XElement("favs",
                            from p in this
                            select p.info);
                // Overwrites favs.xml with every current item; write errors are swallowed.
                var ms = new IsolatedStorageFileStream(xmlfile, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
                try { l.Save(ms); }
                finally { ms.Close(); }
            }
            catch { }
        }


        /// <summary>
        /// Returns the first Favorite whose ID equals the given string exactly, or null.
        /// </summary>
        public Favorite
            getContact(string ID)
        {
            foreach (Favorite cmd in this)
            {
                if (cmd.ID == ID)
                    return cmd;
            }
            return null;
        }

        public void AddAndSave(Favorite cmd)
        {
            this.Add(cmd);
            this.Save();
        }
    }


}
