// Stand-in for the Infusion.Silverlight.Controls ribbon and menu library, written from the
// project's calls alone: only the members it calls, doing what those calls imply.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infusion.Silverlight
{
    /// <summary>Lets the project's using line resolve; the project uses nothing from this namespace itself.</summary>
    public static class Library { }
}

namespace Infusion.Silverlight.Controls
{
    /// <summary>An item that Select and Deselect mark.</summary>
    public class SelectableItem : Control
    {
        public bool IsSelected { get; private set; }
        public void Select() { IsSelected = true; }
        public void Deselect() { IsSelected = false; }
    }

    /// <summary>A button whose click surface presses it; the release clicks it.</summary>
    public class PressableButton : Control
    {
        public ImageSource Source { get; set; }
        public bool IsPressed { get; private set; }
        public event RoutedEventHandler Click;

        protected void Press() { IsPressed = true; }

        protected void Release()
        {
            if (!IsPressed)
                return;
            IsPressed = false;
            OnClick();
        }

        protected void OnClick()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }
    }
}

namespace Infusion.Silverlight.Controls.Menu
{
    public interface IMenuItem { }

    public class MenuItem : SelectableItem, IMenuItem
    {
        public string Text { get; set; }
        public string Text2 { get; set; }
        public ImageSource Source { get; set; }
    }

    public class LargeMenuItem : MenuItem { }

    public class MenuTitleItem : SelectableItem, IMenuItem
    {
        public string Text { get; set; }
    }

    public class SingleImageMenuItem : SelectableItem, IMenuItem
    {
        public ImageSource Source { get; set; }
    }

    /// <summary>A row of buttons in a menu; its buttons are in the visual tree.</summary>
    public class ButtonGroupMenuItem : StackPanel, IMenuItem { }

    /// <summary>Its items are not in the visual tree: VisualTreeHelper does not reach them.</summary>
    public class Menu : Control
    {
        public ObservableCollection<IMenuItem> MenuItems { get; } = new ObservableCollection<IMenuItem>();
    }

    public class MenuButton : PressableButton
    {
        public void canvasMenuButtonIconClickSurface_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { Press(); }
        public void canvasMenuButtonIconClickSurface_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) { Release(); }
    }
}

namespace Infusion.Silverlight.Controls.Ribbon
{
    /// <summary>Shows its tabs: each tab in Tabs is also one of its visual children.</summary>
    public class Ribbon : Panel
    {
        int selectedTabIndex = -1;

        public Ribbon() { Tabs = new RibbonTabCollection(this); }

        public RibbonTabCollection Tabs { get; private set; }
        public ImageSource Source { get; set; }
        public bool IsOfficeMenuOpen { get; private set; }

        /// <summary>Selects the tab at that place in Tabs and deselects the others.</summary>
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    if (i == value)
                        Tabs[i].Select();
                    else
                        Tabs[i].Deselect();
                }
            }
        }

        public void ToggleOfficeButton() { IsOfficeMenuOpen = !IsOfficeMenuOpen; }
    }

    /// <summary>A tab added here knows its ParentRibbon and joins the ribbon's Children at the same place.</summary>
    public class RibbonTabCollection : Collection<RibbonTab>
    {
        readonly Ribbon owner;
        internal RibbonTabCollection(Ribbon owner) { this.owner = owner; }

        protected override void InsertItem(int index, RibbonTab item)
        {
            base.InsertItem(index, item);
            owner.Children.Insert(index, item);
            item.ParentRibbon = owner;
        }
    }

    public class RibbonTab : SelectableItem
    {
        public string Title { get; set; }
        public Ribbon ParentRibbon { get; internal set; }
        public bool IsContextMenu { get; set; }
        public double PathWidth { get; private set; }

        /// <summary>Keeps the width that the tab's outline is drawn to.</summary>
        public void SetPathWidthFigures(double width) { PathWidth = width; }
    }

    /// <summary>A group of a tab; imgDialog is its dialog launcher image, named by dialogImage.</summary>
    public class RibbonTabGroup : Grid
    {
        public Image imgDialog = new Image { Name = "imgDialog", Width = 15, Height = 14 };

        public RibbonTabGroup() { Children.Add(imgDialog); }

        public string Title { get; set; }
        public string dialogImage { get; set; }
    }

    public class RibbonButton : PressableButton
    {
        public string Text { get; set; }
        public string MenuTitle { get; private set; }

        public void canvasClickSurface_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) { OnClick(); }
        public void SetMenuTitle(string title) { MenuTitle = title; }
    }

    public class RibbonButtonGroupButton : PressableButton
    {
        public void canvasRibbonButtonIconClickSurface_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { Press(); }
        public void canvasRibbonButtonIconClickSurface_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) { Release(); }
    }

    public class RibbonLabel : Control
    {
        public string Text { get; set; }
    }
}

namespace Infusion.Silverlight.Controls.Input
{
    public class DropDownList : Control
    {
        public string Text { get; set; }
        public string Label { get; set; }
        public ImageSource Source { get; set; }
    }

    public class NumericUpDown : Control
    {
        public string Label { get; set; }
        public ImageSource Source { get; set; }
    }

    public class CheckBox : Control
    {
        public string Label { get; set; }
    }
}
