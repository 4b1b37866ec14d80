// Stand-in for Windows Phone 7: System.Windows.Markup.XamlReader, building the XAML that an assembly embeds into its component.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly XNamespace presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly string[] defaults = { "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Media.Imaging", "System.Windows.Shapes" };
        static readonly object skip = new object();

        /// <summary>the XAML embedded in a, at path ('/' read as '.')</summary>
        static XElement Read(Assembly a, string path)
        {
            string suffix = path.Replace('/', '.');
            string name = a.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                throw new FileNotFoundException("no XAML at " + path + " in " + a.GetName().Name);
            using (Stream s = a.GetManifestResourceStream(name))
                return XElement.Load(s);
        }

        /// <summary>"/Assembly;component/Path.xaml" built into component</summary>
        internal static void LoadComponent(object component, Uri uri)
        {
            string s = uri.OriginalString;
            int i = s.IndexOf(";component/");
            string assembly = s.Substring(1, i - 1);
            Assembly a = component.GetType().Assembly.GetName().Name == assembly ? component.GetType().Assembly : Assembly.Load(assembly);
            new Builder(component).Fill(component, Read(a, s.Substring(i + 10)));
        }

        /// <summary>a new instance of the x:Class of the XAML at path</summary>
        internal static object Create(Assembly a, string path)
        {
            string type = (string)Read(a, path).Attribute(x + "Class");
            return Activator.CreateInstance(FindType(type, null));
        }

        static Type FindType(string fullName, string assembly)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(f => f != null);
            if (t == null && assembly != null)
                try { t = Assembly.Load(assembly).GetType(fullName); } catch (IOException) { }
            if (t == null)
                throw new TypeLoadException("no type " + fullName);
            return t;
        }

        static Type ResolveType(XName name)
        {
            if (name.Namespace == presentation)
                return defaults.Select(n => typeof(XamlReader).Assembly.GetType(n + "." + name.LocalName)).FirstOrDefault(t => t != null)
                    ?? throw new TypeLoadException("no element " + name.LocalName);
            // clr-namespace:NS;assembly=A
            string[] parts = name.NamespaceName.Substring("clr-namespace:".Length).Split(';');
            string assembly = parts.Length > 1 ? parts[1].Substring("assembly=".Length) : null;
            return FindType(parts[0] + "." + name.LocalName, assembly);
        }

        class Builder
        {
            readonly object component;
            readonly Dictionary<string, object> names = new Dictionary<string, object>();

            internal Builder(object component)
            {
                this.component = component;
                if (component is FrameworkElement f)
                    f.names = names;
            }

            internal void Fill(object obj, XElement e)
            {
                Type t = obj.GetType();
                List<KeyValuePair<EventInfo, string>> events = new List<KeyValuePair<EventInfo, string>>();
                foreach (XAttribute a in e.Attributes())
                {
                    string local = a.Name.LocalName;
                    if (a.IsNamespaceDeclaration || local.Contains('.'))
                        continue;  // attached properties are not kept
                    if (local == "Name")
                    {
                        // A second element with the same name replaces the first here, unlike
                        // Silverlight, which rejects a duplicate name in one namescope.
                        names[a.Value] = obj;
                        if (obj is FrameworkElement f) f.Name = a.Value;
                        continue;
                    }
                    if (a.Name.Namespace == x)
                        continue;
                    PropertyInfo p = t.GetProperty(local);
                    EventInfo ev = t.GetEvent(local);
                    if (p != null)
                    {
                        object v = Value(a.Value, p.PropertyType);
                        if (v != skip) p.SetValue(obj, v);
                    }
                    else if (ev != null)
                        events.Add(new KeyValuePair<EventInfo, string>(ev, a.Value));
                    else
                        throw new InvalidOperationException(t.Name + " has no " + local);
                }
                foreach (XElement c in e.Elements())
                {
                    int dot = c.Name.LocalName.IndexOf('.');
                    if (dot > 0)
                        SetProperty(obj, t.GetProperty(c.Name.LocalName.Substring(dot + 1)), c);
                    else
                        AddContent(obj, Build(c));
                }
                foreach (KeyValuePair<EventInfo, string> ev in events)
                {
                    MethodInfo m = component.GetType().GetMethod(ev.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new MissingMethodException(component.GetType().Name, ev.Value);
                    ev.Key.AddEventHandler(obj, Delegate.CreateDelegate(ev.Key.EventHandlerType, component, m));
                }
            }

            object Build(XElement e)
            {
                Type t = ResolveType(e.Name);
                if (t == typeof(DataTemplate))
                    return new DataTemplate { Xaml = e };
                object o = Activator.CreateInstance(t);
                Fill(o, e);
                return o;
            }

            void SetProperty(object obj, PropertyInfo p, XElement e)
            {
                object current = p.GetValue(obj);
                if (current is IDictionary d)
                    foreach (XElement c in e.Elements())
                        d[(string)c.Attribute(x + "Key") ?? (string)c.Attribute(x + "Name")] = Build(c);
                else if (current is IList l)
                    foreach (XElement c in e.Elements())
                        l.Add(Build(c));
                else
                    p.SetValue(obj, Build(e.Elements().Single()));
            }

            static void AddContent(object parent, object child)
            {
                switch (parent)
                {
                    case Panel p: p.Children.Add((UIElement)child); break;
                    case ItemsControl i: i.Items.Add(child); break;
                    case ContentControl c: c.Content = child; break;
                    case UserControl u: u.Content = (UIElement)child; break;
                    case Border b: b.Child = (UIElement)child; break;
                    case Popup p: p.Child = (UIElement)child; break;
                    case ApplicationBar a: a.Buttons.Add(child); break;
                    default: throw new InvalidOperationException(parent.GetType().Name + " takes no content");
                }
            }

            object Value(string s, Type t)
            {
                if (s.StartsWith("{StaticResource "))
                {
                    string key = s.Substring(16).TrimEnd('}').Trim();
                    object v;
                    // Only the component's own Resources and the application's are searched, not
                    // those of the elements in between, unlike Silverlight, which walks up the
                    // tree.
                    if (component is FrameworkElement f && f.Resources.TryGetValue(key, out v))
                        return v;
                    if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out v))
                        return v;
                    // A key that is found nowhere leaves the property unset, unlike Silverlight,
                    // which fails the load with a XamlParseException.
                    return skip;
                }
                if (s.StartsWith("{"))
                    return skip;  // bindings are not kept
                if (t == typeof(string) || t == typeof(object))
                    return s;
                if (t == typeof(bool))
                    return bool.Parse(s);
                if (t.IsEnum)
                    return Enum.Parse(t, s);
                if (t == typeof(double))
                    return s == "Auto" ? double.NaN : double.Parse(s, CultureInfo.InvariantCulture);
                if (t == typeof(int))
                    return int.Parse(s, CultureInfo.InvariantCulture);
                if (t == typeof(Thickness))
                {
                    // Only commas separate the lengths, so a value such as "12 0" fails here,
                    // while the phone also accepts spaces.
                    double[] n = s.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
                }
                if (t == typeof(Color))
                    return ParseColor(s);
                if (t.IsAssignableFrom(typeof(SolidColorBrush)))
                    return new SolidColorBrush(ParseColor(s));
                if (t == typeof(Uri))
                    return new Uri(s, UriKind.RelativeOrAbsolute);
                if (t == typeof(ImageSource))
                    return new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
                if (t == typeof(FontFamily))
                    return new FontFamily(s);
                if (t == typeof(InputScope))
                {
                    InputScope scope = new InputScope();
                    scope.Names.Add(new InputScopeName { NameValue = (InputScopeNameValue)Enum.Parse(typeof(InputScopeNameValue), s) });
                    return scope;
                }
                throw new InvalidOperationException("no value of " + t.Name + " from " + s);
            }

            static Color ParseColor(string s)
            {
                if (!s.StartsWith("#"))
                    return (Color)typeof(Colors).GetProperty(s).GetValue(null);
                uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber);
                return Color.FromArgb(s.Length == 9 ? (byte)(v >> 24) : (byte)255, (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            }
        }
    }
}
