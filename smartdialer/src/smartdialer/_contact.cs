/*
 * A contact record (ID, first and last name, number, email, picture file name) that round-trips
 * through XML: the XElement constructor reads the attributes ID, name, last, num, email and pic,
 * and info writes the same set back as a "cont" element. storeImage starts from a picture URL held
 * in _picurl, cuts the field down to its last path segment and, once the download opens, saves a
 * JPEG under "th/" in isolated storage. picurl later opens that same "th/" file, so the file must
 * exist whenever _picurl is non-empty. Only star and stared raise PropertyChanged; the other
 * setters do not notify bindings.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using System.IO;
using System.ServiceModel;
using System.Windows.Resources;
using smartdialer.sda;

namespace smartdialer
{
    public class _contact : INotifyPropertyChanged
    {
        public int ID { get; set; }
        private string _name;
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private string _last;
        public string last
        {
            get
            {
                return _last;
            }
            set
            {
                _last = value;
            }
        }
        /// <summary>
        /// Joins the two name parts with one space, e.g. "Ann" and "Lee" give "Ann Lee"; the setter
        /// discards its value.
        /// </summary>
        public string fullname
        {
            get
            {
                return _name + " " + _last;
            }
            set
            {
            }
        }
        /// <summary>
        /// Holds a full URL before storeImage runs, then only the file name under "th/"; an empty
        /// string means no picture.
        /// </summary>
        public string _picurl;

        /// <summary>
        /// Built on the first read of picurl and reused afterwards, so later changes to _picurl are
        /// not picked up by the same instance.
        /// </summary>
        private BitmapImage cached;
        public BitmapImage picurl
        {
            get
            {
                if (cached == null)
                {
                    // An empty name yields a blank BitmapImage instead of trying to open a file.
                    if (_picurl.Length > 0)
                    {
                        var isoFileStream = new IsolatedStorageFileStream("th/" + _picurl, FileMode.Open, IsolatedStorageFile.GetUserStoreForApplication());
                        cached = new BitmapImage();
                        cached.SetSource(isoFileStream);
                        isoFileStream.Close();
                    }
                    else
                        cached = new BitmapImage();
                }
                return cached;
            }
            set
            {
            }
        }
        private string _num;
        public string num
        {
            get
            {
                return _num;
            }
            set
            {
                _num = value;
            }
        }
        private string _email;
        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }

        /// <summary>
        /// Stores a visibility name as text, starting at "Collapsed", and notifies bindings on
        /// every set.
        /// </summary>
        private string _star="Collapsed";
        public string star
        {
            get
            {
                return _star;
            }
            set
            {
                _star = value;
                RaisePropertyChanged("star");
            }
        }

        private bool _stared;
        public bool stared
        {
            get
            {
                return _stared;
            }
            set
            {
                _stared = value;
                RaisePropertyChanged("stared");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void storeImage(){
            // The image is created from the full URL before the next line overwrites _picurl with
            // the bare file name.
            BitmapImage img = new BitmapImage((new Uri(_picurl)));
            // Keeps the text after the last slash, e.g. "a/b/pic.jpg" gives "pic.jpg"; with no
            // slash, LastIndexOf returns -1, so the start is 0 and the whole string is kept.
            _picurl = _picurl.Substring(_picurl.LastIndexOf("/") + 1);
            // BackgroundCreation makes loading begin now instead of waiting until the image is
            // used, so ImageOpened can fire without the image ever being shown.
            img.CreateOptions = BitmapCreateOptions.BackgroundCreation;
            img.ImageOpened += new EventHandler<RoutedEventArgs>(delegate(object no, RoutedEventArgs ne)
            {
                // Saves at the image's own pixel size with orientation 0 and quality 100, under
                // the trimmed name that picurl later opens.
                WriteableBitmap wbm = new WriteableBitmap(img);
                var isoFileStream = new IsolatedStorageFileStream("th/"+_picurl, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
                wbm.SaveJpeg(isoFileStream, wbm.PixelWidth, wbm.PixelHeight, 0, 100);
                isoFileStream.Close();
            });
            img.ImageFailed += new EventHandler<ExceptionRoutedEventArgs>(delegate(object no, ExceptionRoutedEventArgs ne) {
                // A failed download clears the name, so picurl returns a blank image and info
                // writes pic as an empty string.
                _picurl="";
            });
        }

        public _contact() { }

        public _contact(int _ID, string _name, string _last, string _num, string _picurl)
        {
            this.ID = _ID; this._name = _name; this._last = _last; this._num = _num; this._picurl = _picurl;
        }
        
        /// <summary>
        /// Every attribute read here must be present, since .Value on a missing attribute throws;
        /// ID must be text that Convert.ToInt32 accepts.
        /// </summary>
        public _contact(XElement xElement)
        {
            this.ID = Convert.ToInt32(xElement.Attribute("ID").Value);
            this._name = xElement.Attribute("name").Value;
            this._last = xElement.Attribute("last").Value;
            this._num = xElement.Attribute("num").Value;
            this._email = xElement.Attribute("email").Value;
            this._picurl = xElement.Attribute("pic").Value;
        }

        /// <summary>
        /// A new element is built on each read, using the same attribute names the XElement
        /// constructor expects.
        /// </summary>
        public XElement info
        {
            get { return new XElement("cont",
                new XAttribute("ID", this.ID),
                new XAttribute("name", this._name),
                new XAttribute("last", this._last),
                new XAttribute("num", this._num),
                new XAttribute("email", this._email),
                new XAttribute("pic", this._picurl));
            }
        }

        /// <summary>
        /// Copying the delegate to a local first means an unsubscribe between the null check and
        /// the call cannot leave a null handler to invoke.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
