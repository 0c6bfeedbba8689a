/*
 * Checks the window control's item handling by building small control trees in code and driving
 * them through the shared test host. Listen attaches handlers that write each Click, MouseOver and
 * MouseOff event into one list as a string, so each test ends by comparing that list, or control
 * properties, with the values it expects. The tests cover: items loaded from serialized metadata
 * and bound by Localize, FindItem's search of nested trees, forwarding of toolbar events until the
 * handlers are removed, fading in and out, and Activate or Deactivate by item name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infusion.Silverlight.Controls.Menu;
using Infusion.Silverlight.Controls.Ribbon;
using Xunit;

namespace TransitionCommon.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Each test starts with an empty list, because xUnit creates a new instance of the class
        /// for every test.
        /// </summary>
        readonly List<string> events = new List<string>();

        /// <summary>
        /// Runs before every test for the same reason, so each test gets its own Application.
        /// </summary>
        public WindowTests() { new Application(); }

        /// <summary>
        /// Click is recorded with the item name and its path separated by a space, so an empty path
        /// leaves a trailing space, as in "click Print ".
        /// </summary>
        Office2003ControlBase Listen(Office2003ControlBase window)
        {
            window.Click += (name, path) => events.Add("click " + name + " " + path);
            window.MouseOver += tip => events.Add("over " + tip);
            window.MouseOff += tip => events.Add("off " + tip);
            return window;
        }

        [Fact]
        public void LoadXML_ReplacesDefaultItems_LocalizeBindsThem_AndClicksAreForwarded()
        {
            RibbonButton datasheet = new RibbonButton { Name = "TablesDatasheetView" };
            RibbonButton print = new RibbonButton { Name = "Print" };
            Office2003ControlBase window = Listen(new Office2003ControlBase { Content = new Canvas { Children = { datasheet, print } } });
            // Before any LoadXML call, Localize binds the default items found in the tree; the
            // test expects the default English text "Datasheet View".
            window.Localize("en");
            Assert.Same(datasheet, window.GetItem("TablesDatasheetView"));
            Assert.Equal("Datasheet View", datasheet.Text);

            // Only "Print" has a matching control in the tree, so "Missing" should resolve to
            // nothing, and the loaded list should replace the defaults.
            window.LoadXML(Scene.Stream(Utility.SerializeToString(new List<InteractiveItemMetaData> {
                new InteractiveItemMetaData("Print", "Print Now", "", "Images/print.png", 0), new InteractiveItemMetaData("Missing", "x", "", "", 0) })));
            window.Localize("en");

            Assert.Null(window.GetItem("TablesDatasheetView"));
            Assert.Null(window.GetItem("Missing"));
            Assert.Same(print, window.GetItem("Print"));
            Assert.Equal("Print Now", print.Text);
            Assert.Equal("Images/print.png", ((System.Windows.Media.Imaging.BitmapImage)print.Source).UriSource.OriginalString);
            Assert.IsType<InteractiveItemMetaData>(print.Tag);
            // A third Localize call comes before the click; the single expected event shows that
            // repeated binding does not forward the click more than once.
            window.Localize("en");
            Host.MouseLeftButtonUp(print);
            Assert.Equal(new[] { "click Print " }, events);
        }

        [Fact]
        public void FindItem_SearchesTheTree_MenuItemsAndButtonGroups()
        {
            Menu menu = new Menu { Name = "Backstage" };
            RibbonButton inGroup = new RibbonButton { Name = "Pin" };
            Infusion.Silverlight.Controls.Menu.MenuItem recent = new Infusion.Silverlight.Controls.Menu.MenuItem { Name = "Recent" };
            menu.MenuItems.Add(new MenuTitleItem { Name = "Title" });
            menu.MenuItems.Add(recent);
            menu.MenuItems.Add(new ButtonGroupMenuItem { Name = "Group", Children = { inGroup } });
            Border border = new Border { Child = new StackPanel { Children = { menu } } };
            Office2003ControlBase window = new Office2003ControlBase { Content = new Canvas { Children = { border } } };

            Assert.Same(menu, window.FindItem("Backstage"));
            Assert.Same(recent, window.FindItem("Recent"));
            Assert.Same(inGroup, window.FindItem("Pin"));
            // The group container itself is not returned, although the button inside it is.
            Assert.Null(window.FindItem("Group"));
            Assert.Null(window.FindItem("Nothing"));
        }

        [Fact]
        public void ToolBarHandling_ForwardsClicksAndTooltips_UntilRemoved()
        {
            Office2003RootMenuButtonToolBar bar = new Office2003RootMenuButtonToolBar();
            // The bold item names "Format" as its parent, which is where the expected path "Format
            // > Bold" comes from.
            bar.LoadXML(Scene.Stream(Utility.SerializeToString(new List<MenuItemMetaData> { new MenuItemMetaData { Name = "Format", Text = "F$ormat", HasChildren = true },
                new MenuItemMetaData { Name = "Bold", Text = "$Bold", Tooltip = "Make it bold", Parent = "Format" } })));
            bar.CreateControls();
            Office2003ControlBase window = Listen(new Office2003ControlBase());
            FrameworkElement button = Scene.Find<FrameworkElement>(bar, "Bold");

            window.AddToolBarClickHandling(bar);
            Host.MouseEnter(button);
            Host.MouseLeftButtonUp(button);
            Host.MouseLeave(button);
            window.RemoveToolBarClickHandling(bar);
            // After removal the click must add nothing, and a second removal must not throw.
            Host.MouseLeftButtonUp(button);
            window.RemoveToolBarClickHandling(bar);

            Assert.Equal(new[] { "over Make it bold", "click Bold Format > Bold", "off Make it bold" }, events);
        }

        [Fact]
        public void AnimateInAndOut_FadeTheWindow_AndOutAlsoWhenPartlyFaded()
        {
            Office2003ControlBase window = new Office2003ControlBase { Opacity = 0, IsHitTestVisible = false };

            // The asserts read the final values straight after each call, with no waiting.
            window.AnimateIn();
            Assert.Equal(1, window.Opacity);
            Assert.True(window.IsHitTestVisible);

            window.AnimateOut();
            Assert.Equal(0, window.Opacity);
            Assert.False(window.IsHitTestVisible);

            // Starting from a partly faded 0.5, AnimateOut must still end at 0.
            window.Opacity = 0.5;
            window.AnimateOut();
            Assert.Equal(0, window.Opacity);
        }

        [Fact]
        public void ActivateAndDeactivate_ReachTheBoundItem_AndIgnoreUnknownNames()
        {
            BackstageAreaItem item = new BackstageAreaItem { Name = "Info" };
            Office2003ControlBase window = Scene.Window("W", item);
            UIElement highlight = Scene.Find<UIElement>(item, "ItemHighlight");

            // An unknown name must not throw or change the highlight; only "Info" sets its opacity
            // to 1, and Deactivate sets it back to 0.
            window.Activate("Info");
            window.Activate("Unknown");
            Assert.Equal(1, highlight.Opacity);
            window.Deactivate("Info");
            window.Deactivate("Unknown");
            Assert.Equal(0, highlight.Opacity);
        }
    }
}
