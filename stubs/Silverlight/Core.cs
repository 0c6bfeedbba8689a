// Stand-in for the Silverlight 5 runtime (System.Windows): a value store, an element tree with
// Loaded, a simple layout and the application object. No renderer and no screen.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Keeps dependency values in a dictionary per object, sizes elements from Width, Height,
    /// margins and children, and raises Loaded only for elements under
    /// Application.Current.RootVisual; Loaded is queued through Host and raised only while
    /// Host.RunDispatcher is pumping, since this stub has no layout pass, no rendering and no
    /// message loop of its own, unlike Silverlight.
    /// </summary>
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public class DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }
        public object DefaultValue { get; private set; }
        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyProperty
    {
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            object def = propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
            return new DependencyProperty { Metadata = typeMetadata ?? new PropertyMetadata(def) };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object v;
            return values.TryGetValue(dp, out v) ? v : dp.Metadata.DefaultValue;
        }

        /// <summary>
        /// Stores any value without checking it against the registered property type, unlike
        /// Silverlight, which rejects a value of the wrong type; the changed callback runs at once,
        /// and only when the old and new values differ by Equals.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            values[dp] = value;
            if (!Equals(old, value) && dp.Metadata.PropertyChangedCallback != null)
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(old, value));
        }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap, Wrap }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height) : this() { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this() { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        public Thickness(double left, double top, double right, double bottom) : this()
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct CornerRadius
    {
        public CornerRadius(double uniformRadius) : this() { TopLeft = TopRight = BottomRight = BottomLeft = uniformRadius; }
        public double TopLeft { get; set; }
        public double TopRight { get; set; }
        public double BottomRight { get; set; }
        public double BottomLeft { get; set; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan) : this() { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; private set; }
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type) : this() { Value = value; GridUnitType = type; }
        public static GridLength Auto { get { return new GridLength(1, GridUnitType.Auto); } }
        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }
    }

    public struct FontWeight
    {
        internal int Weight;
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight { Weight = 400 }; } }
        public static FontWeight Bold { get { return new FontWeight { Weight = 700 }; } }
    }

    public sealed class TextDecorationCollection { }

    public static class TextDecorations
    {
        public static readonly TextDecorationCollection Underline = new TextDecorationCollection();
    }

    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; private set; }
    }

    public abstract class UIElement : DependencyObject
    {
        public double Opacity { get; set; } = 1.0;
        public Visibility Visibility { get; set; }
        public bool IsHitTestVisible { get; set; } = true;

        public Size RenderSize
        {
            get
            {
                FrameworkElement fe = this as FrameworkElement;
                return fe == null ? new Size() : new Size(fe.ActualWidth, fe.ActualHeight);
            }
        }

        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;

        /// <summary>
        /// Both do nothing in this stub, unlike Silverlight, where Measure updates DesiredSize and
        /// Arrange places the element; sizes here come only from ActualWidth and ActualHeight.
        /// </summary>
        public void Measure(Size availableSize) { }
        public void Arrange(Rect finalRect) { }

        /// <summary>Adds up the offsets of this element and of the visual up to a common root.</summary>
        public GeneralTransform TransformToVisual(UIElement visual)
        {
            // Only margins, Canvas.Left and Canvas.Top, and the sizes of earlier StackPanel
            // siblings count here, whereas Silverlight uses the positions that layout arranged, so
            // alignment, Grid cells and borders move nothing; e.g. Margin.Left 5 after a 30-wide
            // sibling in a horizontal StackPanel whose own Margin.Left is 10 gives X 45 against a
            // null visual.
            Point from = Layout.AbsoluteOffset(this);
            Point to = visual == null ? new Point() : Layout.AbsoluteOffset(visual);
            return new TranslateTransform { X = from.X - to.X, Y = from.Y - to.Y };
        }

        internal virtual void OnClassMouseLeftButtonUp(MouseButtonEventArgs e) { }

        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            OnClassMouseLeftButtonUp(e);
            if (MouseLeftButtonUp != null)
                MouseLeftButtonUp(this, e);
        }

        internal void RaiseMouse(bool enter)
        {
            MouseEventHandler handler = enter ? MouseEnter : MouseLeave;
            if (handler != null)
                handler(this, new MouseEventArgs { OriginalSource = this });
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(FrameworkElement), new PropertyMetadata(""));

        ResourceDictionary resources;
        internal Dictionary<string, object> NameScope;

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public object Tag { get; set; }
        public object DataContext { get; set; }
        public DependencyObject Parent { get; private set; }

        /// <summary>Width when set, else measured from the children.</summary>
        public double ActualWidth { get { return double.IsNaN(Width) ? MeasureChildren().Width : Width; } }
        /// <summary>
        /// Silverlight reports 0 until a layout pass has run, but here both are worked out on every
        /// read; e.g. with Width unset and children of outer widths 40 and 60, the base
        /// MeasureChildren gives 60, the largest and not the sum.
        /// </summary>
        public double ActualHeight { get { return double.IsNaN(Height) ? MeasureChildren().Height : Height; } }

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary { Owner = this }); }
        }

        public event RoutedEventHandler Loaded;

        /// <summary>Looks in the name scope that the XAML loader filled for this element or the nearest one above.</summary>
        public object FindName(string name)
        {
            for (FrameworkElement fe = this; fe != null; fe = fe.Parent as FrameworkElement)
            {
                object found;
                if (fe.NameScope != null && fe.NameScope.TryGetValue(name, out found))
                    return found;
            }
            return null;
        }

        internal virtual Size MeasureChildren()
        {
            Size size = new Size();
            foreach (UIElement child in VisualTreeHelper.Children(this))
            {
                Size outer = Layout.OuterSize(child);
                size = new Size(Math.Max(size.Width, outer.Width), Math.Max(size.Height, outer.Height));
            }
            return size;
        }

        internal static void Adopt(DependencyObject parent, object child)
        {
            FrameworkElement fe = child as FrameworkElement;
            if (fe == null)
                return;
            fe.Parent = parent;
            FrameworkElement p = parent as FrameworkElement;
            if (p != null && p.IsLive)
                Host.QueueLoaded(fe);
        }

        internal static void Disown(object child)
        {
            FrameworkElement fe = child as FrameworkElement;
            if (fe != null)
                fe.Parent = null;
        }

        internal bool IsLive
        {
            get
            {
                for (FrameworkElement fe = this; fe != null; fe = fe.Parent as FrameworkElement)
                    if (Application.Current != null && fe == Application.Current.RootVisual)
                        return true;
                return false;
            }
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null)
                Loaded(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    static class Layout
    {
        internal static Size OuterSize(UIElement e)
        {
            FrameworkElement fe = e as FrameworkElement;
            if (fe == null || fe.Visibility == Visibility.Collapsed)
                return new Size();
            return new Size(fe.ActualWidth + fe.Margin.Left + fe.Margin.Right, fe.ActualHeight + fe.Margin.Top + fe.Margin.Bottom);
        }

        internal static Point AbsoluteOffset(UIElement e)
        {
            double x = 0, y = 0;
            for (FrameworkElement fe = e as FrameworkElement; fe != null; fe = fe.Parent as FrameworkElement)
            {
                x += fe.Margin.Left;
                y += fe.Margin.Top;
                if (fe.Parent is Canvas)
                {
                    x += Canvas.GetLeft(fe);
                    y += Canvas.GetTop(fe);
                }
                StackPanel sp = fe.Parent as StackPanel;
                if (sp != null)
                {
                    foreach (UIElement sibling in sp.Children)
                    {
                        if (sibling == fe)
                            break;
                        Size outer = OuterSize(sibling);
                        if (sp.Orientation == Orientation.Horizontal)
                            x += outer.Width;
                        else
                            y += outer.Height;
                    }
                }
            }
            return new Point(x, y);
        }
    }

    public class ResourceDictionary
    {
        readonly Dictionary<object, object> entries = new Dictionary<object, object>();
        internal FrameworkElement Owner;

        public Collection<ResourceDictionary> MergedDictionaries { get; } = new Collection<ResourceDictionary>();

        /// <summary>Own entries first, then the merged dictionaries, the last merged first.</summary>
        public object this[object key]
        {
            get
            {
                object value;
                if (entries.TryGetValue(key, out value))
                    return value;
                for (int i = MergedDictionaries.Count - 1; i >= 0; i--)
                {
                    value = MergedDictionaries[i][key];
                    if (value != null)
                        return value;
                }
                return null;
            }
            set { Add(key, value); }
        }

        public void Add(object key, object value)
        {
            entries[key] = value;
            Storyboard sb = value as Storyboard;
            if (sb != null)
                sb.Owner = Owner;
        }
    }

    public class Application
    {
        UIElement rootVisual;

        public Application()
        {
            Current = this;
            Resources = new ResourceDictionary();
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; set; }

        /// <summary>Setting it queues Loaded for the whole tree below it.</summary>
        public UIElement RootVisual
        {
            get { return rootVisual; }
            set
            {
                rootVisual = value;
                if (value is FrameworkElement)
                    Host.QueueLoaded((FrameworkElement)value);
            }
        }

        /// <summary>Reads the XAML named by "/Assembly;component/Path" from that assembly into the component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string uri = resourceLocator.OriginalString.TrimStart('/');
            int split = uri.IndexOf(";component/", StringComparison.Ordinal);
            Assembly assembly = Assembly.Load(new AssemblyName(uri.Substring(0, split)));
            using (Stream stream = assembly.GetManifestResourceStream(uri.Substring(split + 11)))
            using (StreamReader reader = new StreamReader(stream))
            {
                XamlLoader.Load(reader.ReadToEnd(), component);
            }
        }
    }

    /// <summary>
    /// Host-side calls: what the browser, the mouse and the user would do in Silverlight.
    /// </summary>
    public static class Host
    {
        static readonly List<FrameworkElement> pendingLoaded = new List<FrameworkElement>();

        /// <summary>The file that the save dialog picks; null answers as a cancelled dialog.</summary>
        public static string SaveFileName { get; set; }

        /// <summary>Raises MouseLeftButtonUp on the element, then on each parent until one handles it.</summary>
        public static void MouseLeftButtonUp(UIElement element)
        {
            MouseButtonEventArgs e = new MouseButtonEventArgs { OriginalSource = element };
            for (UIElement el = element; el != null && !e.Handled; el = (el as FrameworkElement)?.Parent as UIElement)
                el.RaiseMouseLeftButtonUp(e);
        }

        public static void MouseEnter(UIElement element) { element.RaiseMouse(true); }
        public static void MouseLeave(UIElement element) { element.RaiseMouse(false); }

        /// <summary>
        /// Runs queued Loaded events and due timer ticks on this thread, in real time, until the
        /// condition holds (true) or the time-out passes (false).
        /// </summary>
        public static bool RunDispatcher(Func<bool> until, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (true)
            {
                RaiseLoaded();
                DispatcherTimer.TickDue();
                RaiseLoaded();
                if (until())
                    return true;
                if (DateTime.Now >= end)
                    return false;
                Thread.Sleep(1);
            }
        }

        internal static void QueueLoaded(FrameworkElement fe)
        {
            pendingLoaded.Add(fe);
            foreach (UIElement child in VisualTreeHelper.Children(fe))
                if (child is FrameworkElement)
                    QueueLoaded((FrameworkElement)child);
        }

        static void RaiseLoaded()
        {
            FrameworkElement[] due = pendingLoaded.ToArray();
            pendingLoaded.Clear();
            foreach (FrameworkElement fe in due)
                if (fe.IsLive)
                    fe.RaiseLoaded();
        }
    }
}
