// Stand-in for Windows Phone 7: System.Windows, the core of Silverlight for Windows Phone. No renderer.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap, Wrap }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public Exception ErrorException { get; internal set; }
    }

    public class ResourceDictionary : Dictionary<object, object> { }

    /// <summary>a template's XAML, kept unbuilt</summary>
    public class DataTemplate
    {
        public Xml.Linq.XElement Xaml { get; internal set; }
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher { get { return Dispatcher.Current; } }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public UIElement Parent { get; internal set; }
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        // what the phone's touch screen and keyboard raise
        internal void OnMouseLeftButtonDown() { MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs()); }
        internal void OnKeyDown(Key key) { KeyDown?.Invoke(this, new KeyEventArgs { Key = key }); }
        internal void OnKeyUp(Key key) { KeyUp?.Invoke(this, new KeyEventArgs { Key = key }); }
        internal void OnFocus(bool got) { (got ? GotFocus : LostFocus)?.Invoke(this, new RoutedEventArgs()); }
        internal void OnManipulation(Point at)
        {
            ManipulationStarted?.Invoke(this, new ManipulationStartedEventArgs { ManipulationOrigin = at });
            ManipulationDelta?.Invoke(this, new ManipulationDeltaEventArgs { ManipulationOrigin = at });
            ManipulationCompleted?.Invoke(this, new ManipulationCompletedEventArgs { ManipulationOrigin = at });
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;
        public string Name { get; set; }
        public Thickness Margin { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        /// <summary>
        /// With no layout, these only echo Width and Height (0 when unset), unlike Silverlight,
        /// where they come from measure and arrange.
        /// </summary>
        public double ActualWidth { get { return double.IsNaN(Width) ? 0 : Width; } }
        public double ActualHeight { get { return double.IsNaN(Height) ? 0 : Height; } }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        public object FindName(string name)
        {
            object o = null;
            // Only the root that XamlReader.LoadComponent built gets names, so on any other
            // element this gives null, unlike Silverlight, which searches the element's namescope.
            if (names != null) names.TryGetValue(name, out o);
            return o;
        }

        internal void OnLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }
    }

    /// <summary>children that know their parent</summary>
    public class PresentationFrameworkCollection<T> : Collection<T>
    {
        readonly UIElement owner;
        internal PresentationFrameworkCollection(UIElement owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item)
        {
            // Parent is set only on insert: removing or replacing an item leaves it. An element
            // that already has a parent is taken again, unlike Silverlight, which throws.
            if (item is UIElement e) e.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class Application
    {
        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
            Dispatcher.Install();
            // the phone's theme
            Resources["PhoneAccentColor"] = Color.FromArgb(0xFF, 0x1B, 0xA1, 0xE2);
            Resources["PhoneForegroundBrush"] = new SolidColorBrush(Colors.White);
            Resources["PhoneFontFamilyNormal"] = new FontFamily("Segoe WP");
            Resources["PhoneFontSizeNormal"] = 20.0;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlReader.LoadComponent(component, resourceLocator);
        }

        internal void OnUnhandledException(Exception e)
        {
            Exception inner = e.InnerException ?? e;
            Console.WriteLine("[UnhandledException] " + inner.GetType().Name + ": " + inner.Message);
            UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs { ExceptionObject = e });
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Microsoft.Phone.StandIn.Show("MessageBox", (caption.Trim() + " " + messageBoxText.Trim()).Trim());
            // OK comes back at once, even for OKCancel, while the phone waits for the user and can
            // give Cancel.
            return MessageBoxResult.OK;
        }
    }
}
