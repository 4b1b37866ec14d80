// Stand-in for Windows Phone 7: System.Windows.Controls, .Primitives and .Shapes, as the project calls them. No renderer.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class TextChangedEventArgs : RoutedEventArgs { }
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);
    public class SelectionChangedEventArgs : RoutedEventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class UIElementCollection : PresentationFrameworkCollection<UIElement>
    {
        internal UIElementCollection(UIElement owner) : base(owner) { }
    }

    public class ItemCollection : PresentationFrameworkCollection<object>
    {
        internal ItemCollection(UIElement owner) : base(owner) { }
    }

    public class Control : FrameworkElement
    {
        internal static Control focused;
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; }
        public FontFamily FontFamily { get; set; }
        public Thickness Padding { get; set; }
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Focus always succeeds and returns true here, even for a disabled control or one in no
        /// page. Silverlight's Focus returns false for a control that cannot take focus.
        /// </summary>
        public bool Focus()
        {
            if (focused == this)
                return true;
            Control old = focused;
            focused = this;
            if (old != null) old.OnFocus(false);
            OnFocus(true);
            return true;
        }
    }

    public class ContentControl : Control
    {
        object content;
        public object Content
        {
            get { return content; }
            set { content = value; if (value is UIElement e) e.Parent = this; }
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        /// <summary>
        /// Click is raised here whatever IsEnabled says. A disabled Silverlight button takes no
        /// taps and raises no Click.
        /// </summary>
        internal void OnClick() { Click?.Invoke(this, new RoutedEventArgs()); }
    }

    public class UserControl : Control
    {
        UIElement content;
        public UIElement Content
        {
            get { return content; }
            set { content = value; if (value != null) value.Parent = this; }
        }
    }

    public class Page : UserControl { }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
    }

    public class Grid : Panel { }
    public class Canvas : Panel { }
    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Border : FrameworkElement
    {
        UIElement child;
        public UIElement Child
        {
            get { return child; }
            set { child = value; if (value != null) value.Parent = this; }
        }
        public Brush Background { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public double FontSize { get; set; }
        public Brush Foreground { get; set; }
        public TextWrapping TextWrapping { get; set; }
    }

    public class TextBox : Control
    {
        string text = "";
        public event TextChangedEventHandler TextChanged;
        public InputScope InputScope { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? "";
                if (text == value)
                    return;
                text = value;
                allSelected = false;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        bool allSelected;
        /// <summary>
        /// SelectAll only marks the text to be replaced by the next typed character, and any change
        /// of Text clears the mark. No selection start, length or selected text is kept here.
        /// </summary>
        public void SelectAll() { allSelected = text != ""; }

        /// <summary>a typed character: it replaces the selection</summary>
        internal void Type(char c) { Text = (allSelected ? "" : text) + c; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class MediaElement : FrameworkElement { }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get; set; }
    }

    public class ItemsControl : Control
    {
        readonly ItemCollection items;
        IEnumerable source;
        public ItemsControl() { items = new ItemCollection(this); }
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>its items are taken when it is set; a source that tells its changes is followed</summary>
        public IEnumerable ItemsSource
        {
            get { return source; }
            set { source = value; Take(); }
        }

        public ItemCollection Items
        {
            get
            {
                // Silverlight follows an INotifyCollectionChanged source through its events and
                // makes Items read-only while ItemsSource is set. Here Items is copied from such a
                // source again on each read, and that copy can be changed.
                if (source is INotifyCollectionChanged)
                    Take();
                return items;
            }
        }

        void Take()
        {
            items.Clear();
            if (source != null)
                foreach (object o in source)
                    items.Add(o);
        }
    }

    public class ListBox : ItemsControl
    {
        int selectedIndex = -1;
        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public object SelectedItem
        {
            get { ItemCollection i = Items; return selectedIndex >= 0 && selectedIndex < i.Count ? i[selectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    using System.Collections.Generic;

    public class Popup : FrameworkElement
    {
        internal static readonly List<Popup> open = new List<Popup>();
        UIElement child;
        bool isOpen;
        public event EventHandler Opened;
        public event EventHandler Closed;
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }

        public UIElement Child
        {
            get { return child; }
            set { child = value; if (value != null) value.Parent = this; }
        }

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (isOpen == value)
                    return;
                isOpen = value;
                if (value) open.Add(this); else open.Remove(this);
                (value ? Opened : Closed)?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}
