// Stand-in for the Silverlight 5 runtime (System.Windows.Controls): controls, panels and the
// save dialog. Templates are kept, never applied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
        public ControlTemplate Template { get; set; }
        public double FontSize { get; set; } = 11;
        public FontFamily FontFamily { get; set; }

        protected virtual void OnMouseLeftButtonUp(MouseButtonEventArgs e) { }

        internal override void OnClassMouseLeftButtonUp(MouseButtonEventArgs e) { OnMouseLeftButtonUp(e); }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        object content;

        public object Content
        {
            get { return content; }
            set
            {
                Disown(content);
                content = value;
                Adopt(this, value);
            }
        }
    }

    public class UserControl : ContentControl { }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        readonly Panel owner;
        internal UIElementCollection(Panel owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            FrameworkElement.Adopt(owner, item);
        }

        protected override void SetItem(int index, UIElement item)
        {
            FrameworkElement.Disown(this[index]);
            base.SetItem(index, item);
            FrameworkElement.Adopt(owner, item);
        }

        protected override void RemoveItem(int index)
        {
            FrameworkElement.Disown(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this)
                FrameworkElement.Disown(item);
            base.ClearItems();
        }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.RegisterAttached("ZIndex", typeof(int), typeof(Canvas), null);

        public static double GetLeft(UIElement element) { return (double)element.GetValue(LeftProperty); }
        public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }
        public static double GetTop(UIElement element) { return (double)element.GetValue(TopProperty); }
        public static void SetTop(UIElement element, double length) { element.SetValue(TopProperty, length); }
        public static int GetZIndex(UIElement element) { return (int)element.GetValue(ZIndexProperty); }
        public static void SetZIndex(UIElement element, int value) { element.SetValue(ZIndexProperty, value); }

        /// <summary>A canvas places its children and takes no size from them.</summary>
        internal override Size MeasureChildren() { return new Size(); }
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }

        internal override Size MeasureChildren()
        {
            double along = 0, across = 0;
            foreach (UIElement child in Children)
            {
                Size outer = Layout.OuterSize(child);
                bool horizontal = Orientation == Orientation.Horizontal;
                along += horizontal ? outer.Width : outer.Height;
                across = Math.Max(across, horizontal ? outer.Height : outer.Width);
            }
            return Orientation == Orientation.Horizontal ? new Size(along, across) : new Size(across, along);
        }
    }

    public class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);

        /// <summary>
        /// Only rows are kept here: this stub Grid has no ColumnDefinitions and arranges nothing
        /// into cells, unlike the Silverlight Grid.
        /// </summary>
        public Collection<RowDefinition> RowDefinitions { get; } = new Collection<RowDefinition>();
        public static int GetRow(FrameworkElement element) { return (int)element.GetValue(RowProperty); }
        public static void SetRow(FrameworkElement element, int value) { element.SetValue(RowProperty, value); }
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        UIElement child;

        public UIElement Child
        {
            get { return child; }
            set
            {
                Disown(child);
                child = value;
                Adopt(this, value);
            }
        }

        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
    }

    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    [ContentProperty("Inlines")]
    public sealed class TextBlock : FrameworkElement
    {
        public InlineCollection Inlines { get; } = new InlineCollection();
        public double FontSize { get; set; } = 11;
        public FontFamily FontFamily { get; set; }
        public FontWeight FontWeight { get; set; }
        public TextWrapping TextWrapping { get; set; }

        /// <summary>Setting it replaces the inlines with one run; reading it joins the runs.</summary>
        public string Text
        {
            get
            {
                string text = "";
                foreach (Inline inline in Inlines)
                    text += inline is Run ? ((Run)inline).Text : "\n";
                return text;
            }
            set
            {
                Inlines.Clear();
                Inlines.Add(new Run { Text = value });
            }
        }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class Button : ButtonBase { }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public ItemsControl() { Items = new List<object>(); }
        /// <summary>
        /// Items and ItemsSource are independent here, so items can be added while a source is set;
        /// Silverlight throws in that case.
        /// </summary>
        public List<object> Items { get; private set; }
        public IEnumerable ItemsSource { get; set; }
        public string DisplayMemberPath { get; set; }
    }

    public class ListBox : Selector { }
    public class ComboBox : Selector { }
    public class ListBoxItem : ContentControl { }
    public class ComboBoxItem : ListBoxItem { }

    /// <summary>Keeps its XAML content as text; no template is applied here.</summary>
    public sealed class ControlTemplate : DependencyObject
    {
        public Type TargetType { get; set; }
        public string Xaml { get; internal set; }
    }

    public sealed class SaveFileDialog
    {
        public string Filter { get; set; }
        public string DefaultExt { get; set; }

        /// <summary>True when the host named a file (Host.SaveFileName), false as a cancelled dialog.</summary>
        public bool? ShowDialog() { return Host.SaveFileName != null; }

        public Stream OpenFile() { return File.Create(Host.SaveFileName); }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>A mouse-up clicks the button and is handled here.</summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Any left mouse-up clicks the button in this stub, even without a preceding press on
            // it; the Silverlight ButtonBase, in its default release mode, clicks only when the
            // button was pressed first.
            e.Handled = true;
            if (Click != null)
                Click(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    public class Selector : ItemsControl
    {
        public object SelectedItem { get; set; }

        /// <summary>The place of SelectedItem in ItemsSource, or in Items when no source is set.</summary>
        public int SelectedIndex
        {
            get
            {
                int i = 0;
                foreach (object item in ItemsSource ?? Items)
                {
                    if (Equals(item, SelectedItem))
                        return i;
                    i++;
                }
                return -1;
            }
            set
            {
                int i = 0;
                SelectedItem = null;
                foreach (object item in ItemsSource ?? Items)
                    if (i++ == value)
                        SelectedItem = item;
            }
        }
    }
}
