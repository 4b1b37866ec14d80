// Stand-in for Windows Phone 7: System.Windows.Input, .Navigation and .Data, as the project calls them.
using System.Collections.Generic;

namespace System.Windows.Input
{
    /// <summary>
    /// Only these keys exist, and their numbers are not Silverlight's, where None is 0 and Unknown
    /// is 255. D0 to D9 and A to Z still run one apart, as they do there.
    /// </summary>
    public enum Key { Unknown, Back, Enter, Space, D0, D1, D2, D3, D4, D5, D6, D7, D8, D9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    /// <summary>
    /// This holds only five of the platform's input scope names.
    /// </summary>
    public enum InputScopeNameValue { Default, Text, TelephoneNumber, Url, EmailNameOrAddress }

    public class MouseButtonEventArgs : RoutedEventArgs { }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class ManipulationStartedEventArgs : RoutedEventArgs
    {
        public Point ManipulationOrigin { get; internal set; }
    }
    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        public Point ManipulationOrigin { get; internal set; }
    }
    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        public Point ManipulationOrigin { get; internal set; }
    }

    public class InputScope
    {
        public IList<InputScopeName> Names { get; } = new List<InputScopeName>();
    }

    public class InputScopeName
    {
        public InputScopeNameValue NameValue { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri) { Content = content; Uri = uri; }
        public object Content { get; private set; }
        public Uri Uri { get; private set; }
    }

    public class NavigatingCancelEventArgs : ComponentModel.CancelEventArgs
    {
        public Uri Uri { get; internal set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Exception Exception { get; internal set; }
        public Uri Uri { get; internal set; }
        public bool Handled { get; set; }
    }

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { this.frame = frame; }
        public bool Navigate(Uri source) { return frame.Navigate(source); }
        public void GoBack() { frame.GoBack(); }
    }
}

namespace System.Windows.Data
{
    using System.Globalization;

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

// namespaces that the project's files name only in a using
namespace System.Windows.Ink { public class Stroke { } }
namespace System.Windows.Documents { public class Run { } }
namespace System.Windows.Resources { public class StreamResourceInfo { } }
namespace System.Windows.Automation { public class AutomationProperties { } }
namespace System.Windows.Automation.Peers { public class AutomationPeer { } }
namespace System.Windows.Automation.Provider { public interface IInvokeProvider { } }
namespace System.Windows.Interop { public class Content { } }
namespace System.Windows.Media.Effects { public class Effect { } }
