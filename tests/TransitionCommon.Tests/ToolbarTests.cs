/*
 * Builds menu toolbars from serialized MenuItemMetaData and checks the control tree, the click
 * events and the layout. MenuBar loads the XML and then calls CreateControls, and only then is
 * Click subscribed. Every event is appended to the clicks list as "name: path", so assertions see
 * them in order. The final test does the same for the single-row button toolbar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Xunit;

namespace TransitionCommon.Tests
{
    public class ToolbarTests
    {
        /// <summary>
        /// Each test class instance has its own list, so recorded clicks never carry across tests.
        /// </summary>
        readonly List<string> clicks = new List<string>();

        public ToolbarTests() { new Application(); }

        static MenuItemMetaData Item(string name, string parent, bool children = false, bool separator = false, int width = 0)
        {
            // A null parent makes a root item. Text gets a leading "$", so the first letter is the
            // underlined one.
            return new MenuItemMetaData { Name = name, Text = "$" + name, Parent = parent, HasChildren = children, HasSeperator = separator, Width = width };
        }

        /// <summary>File (Open, Recent (Doc1) after a separator) and Help, from menu XML.</summary>
        Office2003RootMenuButtonToolBar MenuBar()
        {
            Office2003RootMenuButtonToolBar bar = new Office2003RootMenuButtonToolBar();
            bar.LoadXML(Scene.Stream(Utility.SerializeToString(new List<MenuItemMetaData> {
                Item("File", null, children: true, width: 40), Item("Open", "File"), Item("Recent", "File", children: true, separator: true),
                Item("Doc1", "Recent"), Item("Help", null) })));
            bar.CreateControls();
            bar.Click += (name, path) => clicks.Add(name + ": " + path);
            return bar;
        }

        /// <summary>
        /// A menu item's content is a Grid: the background sits at index 0 and the submenu's
        /// StackPanel at index 1.
        /// </summary>
        static StackPanel Submenu(MenuItem item) { return (StackPanel)((Grid)item.Content).Children[1]; }

        [Fact]
        public void CreateControls_BuildsRootItems_SubmenusSpacersAndSeparators()
        {
            Office2003RootMenuButtonToolBar bar = MenuBar();
            StackPanel roots = Scene.Find<StackPanel>(bar, "RootMenuList");
            MenuItem file = Scene.Find<MenuItem>(bar, "File");
            MenuItem recent = Scene.Find<MenuItem>(bar, "Recent");

            // Only items with a null parent appear in the root list.
            Assert.Equal(new[] { "File", "Help" }, roots.Children.Select(c => ((MenuItem)c).Name));
            Assert.Equal(40, file.Width);
            Assert.IsType<SubmenuBackground2003>(((Grid)file.Content).Children[0]);
            // A spacer heads the submenu, one stands before each item, a separator follows Recent.
            UIElement[] fileMenu = Submenu(file).Children.ToArray();
            // File's submenu holds seven children: invisible spacers at 0, 1, 3 and 5, Open at 2,
            // Recent at 4, and the separator rectangle at 6.
            Assert.Equal(7, fileMenu.Length);
            Assert.Equal(new[] { "Open", "Recent" }, new[] { fileMenu[2], fileMenu[4] }.Select(c => ((MenuItem)c).Name));
            Assert.True(new[] { 0, 1, 3, 5 }.All(i => fileMenu[i].Opacity == 0));
            Assert.Equal(31, ((Rectangle)fileMenu[6]).Margin.Left);
            // Recent's submenu follows the same layout, so Doc1 is its child at index 2.
            Assert.Same(Scene.Find<MenuItem>(bar, "Doc1"), Submenu(recent).Children[2]);
            Assert.True(recent.SubmenuIndicator && !file.IsTopLevel);
            // Building the controls leaves the menu item template in the application resources.
            Assert.NotNull(Application.Current.Resources["MenuItemControlTemplate1"]);
        }

        [Fact]
        public void Clicks_OnLeaves_RaiseNameAndMenuPath_AndToggleTheirSubmenus()
        {
            Office2003RootMenuButtonToolBar bar = MenuBar();
            MenuItem file = Scene.Find<MenuItem>(bar, "File");
            MenuItem recent = Scene.Find<MenuItem>(bar, "Recent");

            // Clicking File and Recent opens their submenus without raising Click; only Doc1 and
            // Help, which have no children, add entries.
            Host.MouseLeftButtonUp(file);
            Host.MouseLeftButtonUp(recent);
            Host.MouseLeftButtonUp(Scene.Find<MenuItem>(bar, "Doc1"));
            Host.MouseLeftButtonUp(Scene.Find<MenuItem>(bar, "Help"));

            // The path joins each ancestor's name with " > ", so a root leaf's path is just its
            // own name.
            Assert.Equal(new[] { "Doc1: File > Recent > Doc1", "Help: Help" }, clicks);
            Assert.True(file.IsOpen && recent.IsOpen);
            // A second click on an open parent closes it again.
            Host.MouseLeftButtonUp(recent);
            Assert.False(recent.IsOpen);
            recent.IsOpen = true;
            // closeMenus shuts every open submenu at every level.
            bar.closeMenus();
            Assert.False(file.IsOpen || recent.IsOpen);
        }

        [Fact]
        public void SubmenuTopLine_UnderARootItem_StopsShortByItsWidth()
        {
            Office2003RootMenuButtonToolBar bar = MenuBar();
            // The bar has to be the root visual so that layout runs and gives the lines a width.
            Application.Current.RootVisual = bar;
            Grid fileGrid = (Grid)Scene.Find<MenuItem>(bar, "File").Content;
            Grid recentGrid = (Grid)Scene.Find<MenuItem>(bar, "Recent").Content;
            Rectangle fileLine = Scene.Find<Rectangle>(fileGrid.Children[0], "TopLine");
            Rectangle recentLine = Scene.Find<Rectangle>(recentGrid.Children[0], "TopLine");

            // A line's Width is NaN until layout sets it, so the test waits for that first.
            Assert.True(Scene.Run(() => !double.IsNaN(recentLine.Width)));

            // Under the root item File, whose Width is 40, the line is the grid width minus 40;
            // under the nested Recent it spans the full width.
            Assert.Equal(fileGrid.ActualWidth - 40, fileLine.Width);
            Assert.Equal(recentGrid.ActualWidth, recentLine.Width);
            // A line wider than 40 rules out a zero-width grid, where both lines would trivially
            // match.
            Assert.True(recentLine.Width > 40);
        }

        [Fact]
        public void ButtonToolbar_MakesAButtonPerItem_WithIconWidthAndSpacer_AndBackgroundOffToggles()
        {
            Office2003ButtonMenuToolbarSingle bar = new Office2003ButtonMenuToolbarSingle();
            bar.LoadXML(Scene.Stream(Utility.SerializeToString(new List<MenuItemMetaData> {
                new MenuItemMetaData { Name = "New", IconName = "Images/new.png", HasSeperator = true },
                new MenuItemMetaData { Name = "Wide", Width = 24, LocX = 5, LocY = 6 } })));
            bar.CreateControls();
            bar.Click += (name, path) => clicks.Add(name);
            UIElement[] list = Scene.Find<StackPanel>(bar, "ToolbarList").Children.ToArray();
            Image newIcon = (Image)((Button)list[0]).Content;

            // There are three children: the New button, a spacer image for its separator, and the
            // Wide button.
            Assert.Equal(3, list.Length);
            Assert.Equal("Images/new.png", ((BitmapImage)newIcon.Source).UriSource.OriginalString);
            // An icon with no Width gets 16, the spacer is 6 wide, and Width 24 is used as given.
            Assert.Equal(new[] { 16.0, 6, 24 }, new[] { newIcon.Width, ((Image)list[1]).Width, ((Image)((Button)list[2]).Content).Width });
            // The bar's margin comes from LocX and LocY, set only on the Wide item.
            Assert.Equal(new Thickness(5, 6, 0, 0), bar.Margin);
            Host.MouseLeftButtonUp(list[2]);
            Assert.Equal(new[] { "Wide" }, clicks);

            Rectangle background = (Rectangle)bar.FindName("rectBackground");
            // BackgroundOff switches the background rectangle between opacity 0 and 1.
            bar.BackgroundOff = true;
            Assert.Equal(0, background.Opacity);
            bar.BackgroundOff = false;
            Assert.Equal(1, background.Opacity);
        }
    }
}
