// Stand-in for the Silverlight 5 runtime: brushes, transforms, images, storyboards, shapes, text
// runs, mouse events and the dispatcher timer. Nothing is drawn; storyboards jump to their end.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Media
{
    /// <summary>
    /// Brushes, shapes, bitmaps and text runs only hold their properties and draw nothing, the tree
    /// is walked through panel children, content and a border's child, storyboards set plain CLR
    /// properties by reflection, and DispatcherTimer ticks come only from Host.RunDispatcher.
    /// </summary>
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
    }

    /// <summary>
    /// Holds only three named colors, where Silverlight's Colors has many more, so the XAML
    /// loader's color names are limited to these.
    /// </summary>
    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
    }

    public abstract class Brush : DependencyObject { }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public sealed class GradientStop : DependencyObject
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    [ContentProperty("GradientStops")]
    public sealed class LinearGradientBrush : Brush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public Collection<GradientStop> GradientStops { get; } = new Collection<GradientStop>();
    }

    public sealed class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; private set; }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public abstract class ImageSource : DependencyObject { }

    public abstract class GeneralTransform : DependencyObject
    {
        public abstract Point Transform(Point point);
    }

    public abstract class Transform : GeneralTransform { }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
        public override Point Transform(Point point) { return new Point(point.X + X, point.Y + Y); }
    }

    /// <summary>Walks the tree as the stand-in keeps it: panel children, content, a border's child.</summary>
    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference) { return Children(reference).Count; }
        public static DependencyObject GetChild(DependencyObject reference, int childIndex) { return Children(reference)[childIndex]; }

        internal static IList<UIElement> Children(DependencyObject o)
        {
            if (o is Controls.Panel)
                return ((Controls.Panel)o).Children;
            UIElement single = o is Controls.ContentControl ? ((Controls.ContentControl)o).Content as UIElement
                : o is Controls.Border ? ((Controls.Border)o).Child : null;
            return single == null ? new UIElement[0] : new[] { single };
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource { }

    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; private set; }
    }

    /// <summary>Keeps its pixel size; Render and Invalidate draw nothing.</summary>
    public sealed class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight) { PixelWidth = pixelWidth; PixelHeight = pixelHeight; }
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }
        public void Render(UIElement element, Transform transform) { }
        public void Invalidate() { }
    }
}

namespace System.Windows.Media.Animation
{
    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }
        public static KeyTime FromTimeSpan(TimeSpan timeSpan) { return new KeyTime { TimeSpan = timeSpan }; }
    }

    public abstract class Timeline : DependencyObject
    {
        internal DependencyObject Target;
        internal string TargetName;
        internal PropertyPath TargetProperty;

        public TimeSpan? BeginTime { get; set; }
        public Duration Duration { get; set; }
        public event EventHandler Completed;

        internal virtual double EndValue { get { return 0; } }

        internal void RaiseCompleted()
        {
            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        internal override double EndValue { get { return To.Value; } }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
        public double Value { get; set; }
    }

    public sealed class EasingDoubleKeyFrame : DoubleKeyFrame { }

    [ContentProperty("KeyFrames")]
    public sealed class DoubleAnimationUsingKeyFrames : Timeline
    {
        public Collection<DoubleKeyFrame> KeyFrames { get; } = new Collection<DoubleKeyFrame>();
        internal override double EndValue { get { return KeyFrames[KeyFrames.Count - 1].Value; } }
    }

    /// <summary>Begin sets each target property to its end value at once and raises Completed; Stop puts back the values from before.</summary>
    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        readonly List<KeyValuePair<object, KeyValuePair<PropertyInfo, object>>> saved = new List<KeyValuePair<object, KeyValuePair<PropertyInfo, object>>>();
        internal FrameworkElement Owner;

        public Collection<Timeline> Children { get; } = new Collection<Timeline>();

        public static void SetTarget(Timeline timeline, DependencyObject target) { timeline.Target = target; }
        public static void SetTargetName(Timeline element, string name) { element.TargetName = name; }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { element.TargetProperty = path; }

        /// <summary>
        /// Unlike Silverlight, which animates over Duration after BeginTime and raises Completed
        /// later on the UI thread, this ignores BeginTime, Duration and From, and writes the end
        /// value straight to the CLR property named by the last segment of the path, raising
        /// Completed before it returns; e.g. "(UIElement.Opacity)" is trimmed to
        /// "UIElement.Opacity" and sets Opacity.
        /// </summary>
        public void Begin()
        {
            foreach (Timeline t in Children)
            {
                object target = t.Target ?? Owner.FindName(t.TargetName);
                string path = t.TargetProperty.Path.Trim('(', ')');
                PropertyInfo p = target.GetType().GetProperty(path.Substring(path.LastIndexOf('.') + 1));
                saved.Insert(0, new KeyValuePair<object, KeyValuePair<PropertyInfo, object>>(target, new KeyValuePair<PropertyInfo, object>(p, p.GetValue(target))));
                p.SetValue(target, t.EndValue);
            }
            RaiseCompleted();
        }

        public void Stop()
        {
            foreach (var s in saved)
                s.Value.Key.SetValue(s.Key, s.Value.Value);
            saved.Clear();
        }
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Media.Brush Fill { get; set; }
        public Media.Brush Stroke { get; set; }
        public Media.Stretch Stretch { get; set; }
    }

    public sealed class Rectangle : Shape { }

    /// <summary>Path data is kept as text.</summary>
    public sealed class Path : Shape
    {
        public string Data { get; set; }
    }
}

namespace System.Windows.Documents
{
    public abstract class Inline : DependencyObject
    {
        public FontWeight FontWeight { get; set; }
        public TextDecorationCollection TextDecorations { get; set; }
    }

    public sealed class Run : Inline
    {
        public string Text { get; set; }
    }

    public sealed class LineBreak : Inline { }

    public sealed class InlineCollection : Collection<Inline> { }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs { }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Threading
{
    /// <summary>Ticks only while the host runs Host.RunDispatcher.</summary>
    public class DispatcherTimer
    {
        static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        DateTime due;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }
        public event EventHandler Tick;

        public void Start()
        {
            due = DateTime.Now + Interval;
            if (!IsEnabled)
                running.Add(this);
            IsEnabled = true;
        }

        public void Stop()
        {
            IsEnabled = false;
            running.Remove(this);
        }

        internal static void TickDue()
        {
            foreach (DispatcherTimer t in running.ToArray())
            {
                if (t.IsEnabled && DateTime.Now >= t.due)
                {
                    t.due = DateTime.Now + t.Interval;
                    if (t.Tick != null)
                        t.Tick(t, EventArgs.Empty);
                }
            }
        }
    }
}

namespace System.Windows.Browser
{
    /// <summary>Lets the project's using line resolve; the project uses nothing from this namespace.</summary>
    public static class HtmlPage { }
}

namespace System.Windows.Ink
{
    /// <summary>Lets the project's using lines resolve; the project uses nothing from this namespace.</summary>
    public class Stroke { }
}
