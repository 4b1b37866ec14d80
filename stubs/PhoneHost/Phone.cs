// Stand-in for the phone's shell: it starts the app as the phone does and carries out the user's input, one command a line.
using System;
using System.Collections;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    public class Phone
    {
        public readonly smartdialer.App App;
        public TextWriter Out = Console.Out;

        public static int Main(string[] args)
        {
            if (args.Contains("--fresh"))
                IsolatedStorageFile.GetUserStoreForApplication().Remove();
            Phone phone = new Phone();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!phone.Do(line))
                    return 0;
            phone.Close();
            return 0;
        }

        /// <summary>launches the app and opens the NavigationPage of its manifest</summary>
        public Phone()
        {
            App = new smartdialer.App();
            PhoneApplicationService.Current.OnLaunching();
            Dispatcher.RunUntilIdle();
            XDocument manifest = XDocument.Load(typeof(smartdialer.App).Assembly.GetManifestResourceStream("smartdialer.Properties.WMAppManifest.xml"));
            App.RootFrame.Navigate(new Uri("/" + (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage"), UriKind.Relative));
            Dispatcher.RunUntilIdle();
        }

        public PhoneApplicationPage Page { get { return (PhoneApplicationPage)App.RootFrame.Content; } }

        /// <summary>the user leaves the app: its page is navigated from, then the app closes</summary>
        public void Close()
        {
            Page.OnNavigatedFrom(new System.Windows.Navigation.NavigationEventArgs(null, new Uri("app://external/")));
            // On a phone, leaving by the Start button deactivates the app and raises Deactivated
            // rather than Closing; here every way of leaving, quit or a back out of the app,
            // raises Closing and never Deactivated.
            PhoneApplicationService.Current.OnClosing();
            Dispatcher.RunUntilIdle();
        }

        /// <summary>carries out one command, then runs queued work until idle; false when the app has ended</summary>
        public bool Do(string line)
        {
            string[] w = line.Trim().Split(' ');
            if (w[0] == "" || w[0].StartsWith("#"))
                return true;
            if (w[0] == "quit")
            {
                Close();
                return false;
            }
            Action act;
            try { act = Command(w, line.Trim()); }
            catch (Exception e) when (e is ArgumentException || e is InvalidCastException || e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
            {
                Out.WriteLine("error: " + line.Trim() + ": " + e.Message);
                return true;
            }
            try { act(); }
            catch (ExitException)
            {
                Close();
                return false;
            }
            catch (Exception e) { App.OnUnhandledException(e); }
            Dispatcher.RunUntilIdle();
            return true;
        }

        Action Command(string[] w, string line)
        {
            switch (w[0])
            {
                case "screen":
                    return () => Screen(Out);
                case "tap":
                    object o = Find(w[1]);
                    if (w.Length > 2 && o is ListBox l)
                    {
                        int n = int.Parse(w[2]);
                        // A ListBox is tapped here by setting SelectedIndex directly, so no
                        // element inside the item gets any input, unlike a tap on a phone.
                        return () => l.SelectedIndex = n;
                    }
                    // a panel's child N, or N.M: child M of that child
                    foreach (string i in w.Length > 2 ? w[2].Split('.') : new string[0])
                        o = ((Panel)o).Children[int.Parse(i)];
                    Button b = o as Button ?? (o as UserControl)?.Content as Button;
                    if (b != null && !b.IsEnabled) throw new InvalidOperationException("disabled");
                    if (b != null) return () => b.OnClick();
                    return () => ((UIElement)o).OnMouseLeftButtonDown();
                case "type":
                    TextBox t = (TextBox)Find(w[1]);
                    string text = line.Substring(line.IndexOf(w[1]) + w[1].Length + 1);
                    return () =>
                    {
                        t.Focus();
                        foreach (char c in text)
                        {
                            Key k = char.IsDigit(c) ? Key.D0 + (c - '0') : char.IsLetter(c) && c < 128 ? Key.A + (char.ToUpper(c) - 'A') : c == ' ' ? Key.Space : Key.Unknown;
                            t.OnKeyDown(k);
                            t.Type(c);
                            t.OnKeyUp(k);
                        }
                    };
                case "key":
                    TextBox kt = (TextBox)Find(w[1]);
                    Key key = (Key)Enum.Parse(typeof(Key), w[2]);
                    return () =>
                    {
                        kt.Focus();
                        kt.OnKeyDown(key);
                        // Back here always drops the last character, even after SelectAll. In a
                        // real text box, Back deletes the selection, or the character before the
                        // caret.
                        if (key == Key.Back && kt.Text.Length > 0) kt.Text = kt.Text.Substring(0, kt.Text.Length - 1);
                        kt.OnKeyUp(key);
                    };
                case "set":
                    object item = ((ListBox)Find(w[1])).Items[int.Parse(w[2])];
                    System.Reflection.PropertyInfo p = item.GetType().GetProperty(w[3]) ?? throw new ArgumentException("no " + w[3]);
                    object v = Convert.ChangeType(w[4], p.PropertyType);
                    return () => p.SetValue(item, v);
                case "appbar":
                case "menu":
                    IApplicationBar bar = Page.ApplicationBar;
                    if (bar == null || !bar.IsVisible) throw new InvalidOperationException("no application bar");
                    ApplicationBarMenuItem m = (ApplicationBarMenuItem)(w[0] == "appbar" ? bar.Buttons : bar.MenuItems)[int.Parse(w[1])];
                    if (!m.IsEnabled) throw new InvalidOperationException("disabled");
                    return () => m.OnClick();
                case "back":
                    return () => { if (!App.RootFrame.OnBackKey()) throw new ExitException(); };
                case "link":
                    WebBrowser lb = (WebBrowser)Find(w[1]);
                    Uri u = new Uri(w[2]);
                    return () => lb.Navigate(u);
                case "notify":
                    WebBrowser nb = (WebBrowser)Find(w[1]);
                    string value = line.Substring(line.IndexOf(w[1]) + w[1].Length + 1);
                    return () => nb.OnScriptNotify(value);
                case "swipe":
                    UIElement top = Popup.open.Last().Child;
                    Point at = new Point(double.Parse(w[1]), double.Parse(w[2]));
                    return () => top.OnManipulation(at);
                case "tilt":
                    double[] r = w.Skip(1).Select(double.Parse).ToArray();
                    return () => Accelerometer.OnReading(r[0], r[1], r[2]);
            }
            throw new ArgumentException("unknown command");
        }

        class ExitException : Exception { }

        /// <summary>an x:Name on the page, else in an open Popup or a control on the page</summary>
        public object Find(string name)
        {
            object o = Page.FindName(name);
            foreach (object root in Popup.open.Cast<object>().Reverse().Append(Page))
                o = o ?? Search(root, name);
            return o ?? throw new ArgumentException("no element " + name);
        }

        static object Search(object e, string name)
        {
            if ((e as FrameworkElement)?.Name == name)
                return e;
            return Microsoft.Phone.StandIn.Children(e).Select(c => Search(c, name)).FirstOrDefault(f => f != null);
        }

        /// <summary>the current page's visible elements that have a name or show text, then the open popups</summary>
        public void Screen(TextWriter o)
        {
            o.WriteLine(Page.GetType().Name);
            Print(o, Page, "  ", "");
            IApplicationBar bar = Page.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                o.WriteLine("  ApplicationBar");
                PrintBar(o, bar.Buttons, "appbar");
                PrintBar(o, bar.MenuItems, "menu");
            }
            foreach (Popup p in Popup.open)
            {
                o.WriteLine("Popup");
                Print(o, p.Child, "  ", "");
            }
        }

        static void PrintBar(TextWriter o, IList items, string kind)
        {
            for (int i = 0; i < items.Count; i++)
            {
                ApplicationBarMenuItem m = (ApplicationBarMenuItem)items[i];
                o.WriteLine("    " + kind + " " + i + ": " + m.Text + (m.IsEnabled ? "" : " (disabled)"));
            }
        }

        static void Print(TextWriter o, object e, string indent, string prefix)
        {
            if (e is UIElement u && u.Visibility == Visibility.Collapsed)
                return;
            string name = (e as FrameworkElement)?.Name;
            string text = e switch
            {
                TextBlock t => t.Text,
                TextBox t => "[" + t.Text + "]",
                Button b => b.Content as string,
                Image i => i.Source is BitmapImage bi ? bi.UriSource?.ToString() : i.Source is BitmapSource bs ? "bitmap of " + bs.bytes.Length + " bytes" : null,
                WebBrowser w => w.Source + (w.lastScript != null ? " script " + w.lastScript : ""),
                ListBox l => "selected " + l.SelectedIndex,
                _ => null
            };
            if (name != null || !string.IsNullOrEmpty(text) || prefix != "")
            {
                o.WriteLine(indent + prefix + e.GetType().Name + (name != null ? " " + name : "") + (string.IsNullOrEmpty(text) ? "" : ": " + text));
                indent += "  ";
            }
            if (e is ListBox list && list.ItemTemplate != null)
            {
                string[] bound = list.ItemTemplate.Xaml.Descendants().Select(d => (string)d.Attribute("Text")).Where(a => a != null && a.StartsWith("{Binding "))
                    .Select(a => a.Substring(9).TrimEnd('}').Split(',')[0].Trim()).ToArray();
                for (int i = 0; i < list.Items.Count; i++)
                {
                    object item = list.Items[i];
                    o.WriteLine(indent + "[" + i + "] " + string.Join(" | ", bound.Select(b => item.GetType().GetProperty(b).GetValue(item))));
                }
                return;
            }
            if (e is Pivot pivot)
            {
                if (pivot.SelectedIndex >= 0)
                    Print(o, pivot.Items[pivot.SelectedIndex], indent, "[" + pivot.SelectedIndex + "] ");
                return;
            }
            int n = 0;
            foreach (UIElement c in Microsoft.Phone.StandIn.Children(e))
                Print(o, c, indent, e is Panel ? "[" + n++ + "] " : "");
        }
    }
}
