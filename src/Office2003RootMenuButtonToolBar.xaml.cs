/*
 * Builds a menu bar from a flat metadata list. Root entries become MenuItems in RootMenuList, and
 * child entries are placed inside their parent's StackPanel. An item that has children becomes a
 * container: a Grid holding a SubmenuBackground2003 at index 0 and a StackPanel at index 1. The
 * menuItems list records every item created, so closeMenus can close them all and GetMenuParent
 * can find parents by name. A child entry can only be placed if its parent appears earlier in
 * metaData than the child does.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Browser;

namespace TransitionCommon
{
    public delegate void ViewClickEventHandler(string senderName, string pathText, ITransitionView sender, string destination);  

    public partial class Office2003RootMenuButtonToolBar : Office2003ToolbarBase
    {
        /// <summary>
        /// Holds every MenuItem created, in metadata order.
        /// </summary>
        protected List<MenuItem> menuItems = new List<MenuItem>();

        public Office2003RootMenuButtonToolBar()
        {
            // This runs before InitializeComponent, so the merged resources are already in place
            // when the XAML loads.
            LoadMergedResourceFromFile("Templates.xaml");
            InitializeComponent();
            
        }

        public void closeMenus()
        {
            foreach (MenuItem item in menuItems)
            {
                item.IsOpen = false;
            }
        }

        #region IMenuControl members
        public override void CreateControls()
        {
            LeftCap.Source = ConfigManager.GetIcon("Images/Small/ButtonToolbarLeftCap.png");

            // add menu item controls
            //if it has a parent, massage it to be same as parent, and add to the parent's menu
            //if it has children, massage it to be a non-opaque menu holder "VerticalSubmenu2003"
            //if it is a root menu item, then use "MenuItemControlTemplate2"
            //if it is a sub-level, then use "MenuItemControlTemplate1"
            foreach (MenuItemMetaData menu in metaData)
            {
                MenuItemTextBlocks tb = new MenuItemTextBlocks(menu, Culture);
                MenuItem item = new MenuItem();                
                // The item is recorded before any branching, so later entries can find it as a
                // parent.
                menu.SetControl(item);
                menuItems.Add(item);
                // A root entry with children becomes a container and gets no mouse handling of its
                // own. Its StackPanel is filled later by its child entries.
                if (menu.HasChildren && String.IsNullOrEmpty(menu.Parent))
                {
                    item.Name = menu.Name;
                    if (menu.Width > 0)
                    {
                        item.Width = menu.Width;
                    }
                    item.Height = 22;
                    item.Label = tb.TextAsTextBlock();
                    item.SubmenuIndicator = menu.HasChildren;

                    Grid grid = new Grid();
                    grid.VerticalAlignment = VerticalAlignment.Top;
                    grid.Children.Add(new SubmenuBackground2003());
                    StackPanel panel = new StackPanel();
                    grid.Children.Add(panel);
                    item.Content = grid;
                    RootMenuList.Children.Add(item);
                    item.Template = (ControlTemplate)Application.Current.Resources["VerticalSubmenu2003"];
                    if (!String.IsNullOrEmpty(menu.IconName))
                        item.Icon = ConfigManager.GetIcon(menu.IconName);
                }
                else if (String.IsNullOrEmpty(menu.Parent))
                {
                    item.Name = menu.Name;
                    if (menu.Width > 0)
                    {
                        item.Width = menu.Width;
                    }
                    item.Height = 22;
                    item.Label = tb.TextAsTextBlock();
                    item.SubmenuIndicator = menu.HasChildren;
                    if (!String.IsNullOrEmpty(menu.IconName))
                        item.Icon = ConfigManager.GetIcon(menu.IconName);

                    RootMenuList.Children.Add(item);

                    AddMouseEventHandling(item);

                    item.Template = (ControlTemplate)Application.Current.Resources["MenuItemControlTemplate2"];
                }
                else
                {
                    item.Name = menu.Name;
                    item.Height = 22;
                    item.Label = tb.TextAsTextBlock();
                    item.Shortcut = menu.Shortcut;
                    if (!String.IsNullOrEmpty(menu.IconName))
                        item.Icon = ConfigManager.GetIcon(menu.IconName);
                    item.SubmenuIndicator = menu.HasChildren;


                    // This assumes the parent was built as a container. The StackPanel is taken
                    // from index 1 of the parent's Grid, matching the layout built in the
                    // container branches.
                    MenuItem parent = GetMenuParent(menu.Parent);
                    Grid grid = (Grid)(parent.Content);
                    StackPanel stackPanel = (StackPanel)(grid.Children[1]);

                    //if its the first one, give it a spacer at top
                    if (stackPanel.Children.Count == 0)
                    {
                        stackPanel.Children.Add(GetOpaqueSpacer());
                    }

                    //put a spacer on top of every element
                    stackPanel.Children.Add(GetOpaqueSpacer());

                    //put the element  down
                    stackPanel.Children.Add(item);

                    //if it needs a seperator, then put in a seperator
                    if (menu.HasSeperator)
                    {
                        //add tiny rectangle for margin space
                        Rectangle separatorMargin = GetOpaqueSpacer();
                        separatorMargin.Height = 2;
                        stackPanel.Children.Add(separatorMargin);

                        Rectangle separator = new Rectangle();
                        separator.Height = 2;
                        separator.Fill = new SolidColorBrush(Color.FromArgb(255, 110, 109, 143));
                        separator.Opacity = 1;
                        separator.Margin = new Thickness(31, 0, 2, 0);
                        stackPanel.Children.Add(separator);
                    }

                    // A child that has its own children gets the same container layout, so that
                    // its children can find its StackPanel. Only childless sub-items get mouse
                    // handling.
                    if (menu.HasChildren)
                    {
                        Grid holderGrid = new Grid();
                        holderGrid.VerticalAlignment = VerticalAlignment.Top;
                        holderGrid.Children.Add(new SubmenuBackground2003());
                        StackPanel panel = new StackPanel();
                        holderGrid.Children.Add(panel);
                        item.Content = holderGrid;
                    }
                    else
                    {
                        AddMouseEventHandling(item);
                    }
                    item.Template = (ControlTemplate)Application.Current.Resources["MenuItemControlTemplate1"];
                }
            }
        }

        /// <summary>
        /// Returns a 1-pixel-high rectangle that is invisible because its opacity is 0. With a
        /// width of 26 plus margins of 84 and 83, it takes up 193 units of width.
        /// </summary>
        private Rectangle GetOpaqueSpacer()
        {
            Rectangle spacer = new Rectangle();            
            spacer.Fill = new SolidColorBrush(Colors.Black);
            spacer.Stroke = new SolidColorBrush(Colors.Black);
            spacer.Opacity = 0;
            spacer.Height = 1;
            spacer.Width = 26;
            spacer.Margin = new Thickness(84, 0, 83, 0);  //left margin is icon column, right margin is shortcut column
            return spacer;
        }

        /// <summary>
        /// Searches linearly by Name among the items built so far. If two items share a name, the
        /// first one wins. It returns null when no item matches.
        /// </summary>
        private MenuItem GetMenuParent(string name)
        {
            foreach (MenuItem item in menuItems)
            {
                if (item.Name == name)
                    return item;
            }
            return null;
        }
        #endregion

        
    }
}
