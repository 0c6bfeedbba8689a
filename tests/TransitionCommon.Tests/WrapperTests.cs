/*
 * Checks that TransitionObjectBase.CreateObject wraps each supported control in an
 * ITransitionObject and that the wrapper's calls change the right property of the control. Each
 * test creates controls in code, wraps them, calls SetText, SetImage, SetTag, Activate, Deactivate
 * or View, and then reads the control's own properties. Image sources are compared through the
 * original URI string of the BitmapImage. The last tests cover controls that have no wrapper and
 * how clicks report names.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infusion.Silverlight.Controls;
using Infusion.Silverlight.Controls.Input;
using Infusion.Silverlight.Controls.Menu;
using Infusion.Silverlight.Controls.Ribbon;
using Xunit;

namespace TransitionCommon.Tests
{
    public class WrapperTests
    {
        /// <summary>
        /// Fails the test at once when a control has no wrapper, so later calls never run on null.
        /// </summary>
        static ITransitionObject Wrap(object control)
        {
            ITransitionObject obj = TransitionObjectBase.CreateObject(control);
            Assert.NotNull(obj);
            return obj;
        }

        /// <summary>
        /// Throws if the source is not a BitmapImage, which the tests treat as a failure.
        /// </summary>
        static string Uri(ImageSource source) { return ((BitmapImage)source).UriSource.OriginalString; }

        [Fact]
        public void MenuItemWrappers_SelectDeselectAndSetTexts()
        {
            var item = new Infusion.Silverlight.Controls.Menu.MenuItem();
            var large = new LargeMenuItem();
            var title = new MenuTitleItem();
            var single = new SingleImageMenuItem();
            // Each of the four selectable kinds gets the same calls: Activate must set IsSelected
            // and Deactivate must clear it.
            foreach (SelectableItem control in new SelectableItem[] { item, large, title, single })
            {
                ITransitionObject obj = Wrap(control);
                obj.SetText("T");
                obj.SetImage("i.png");
                obj.Activate();
                Assert.True(control.IsSelected);
                obj.Deactivate();
                Assert.False(control.IsSelected);
            }
            Wrap(item).SetTag("tag");
            Wrap(large).SetText2("second");
            // For a plain menu item, SetTag is expected to write Text2, so "tag" ends up beside
            // "T".
            Assert.Equal(new[] { "T", "tag", "T", "second", "T" }, new[] { item.Text, item.Text2, large.Text, large.Text2, title.Text });
            Assert.Equal("i.png", Uri(single.Source));
        }

        [Fact]
        public void ButtonWrappers_ActivateClicksThem()
        {
            var clicked = new List<object>();
            var menuButton = new MenuButton();
            var groupButton = new RibbonButtonGroupButton();
            var ribbonButton = new RibbonButton();
            foreach (PressableButton b in new PressableButton[] { menuButton, groupButton, ribbonButton })
            {
                b.Click += (s, e) => clicked.Add(s);
                Wrap(b).SetImage("b.png");
                // Activate is expected to raise Click and leave the button not pressed; the
                // closing assert expects exactly one click per button, in array order.
                Wrap(b).Activate();
                Assert.False(b.IsPressed);
                Assert.Equal("b.png", Uri(b.Source));
            }
            Assert.Equal(new object[] { menuButton, groupButton, ribbonButton }, clicked);

            ITransitionObject obj = Wrap(ribbonButton);
            obj.SetText("Bold");
            obj.SetTitle("Font");
            // After the SetText and SetTitle calls the test expects an orange background, and
            // Deactivate is expected to set it back to null.
            Assert.Equal(Colors.Orange, ((SolidColorBrush)ribbonButton.Background).Color);
            obj.Deactivate();
            Assert.Null(ribbonButton.Background);
            Assert.Equal("Bold|Font", ribbonButton.Text + "|" + ribbonButton.MenuTitle);
        }

        [Fact]
        public void RibbonWrappers_SelectTabs_ToggleTheOfficeMenu_AndShowContextTabs()
        {
            Ribbon ribbon = new Ribbon();
            RibbonTab home = new RibbonTab { Width = 60 }, insert = new RibbonTab();
            ribbon.Tabs.Add(home);
            ribbon.Tabs.Add(insert);

            Wrap(insert).Activate();
            Assert.True(insert.IsSelected && !home.IsSelected);
            // Activate(true) marks the tab as a context tab, and PathWidth is expected to copy the
            // tab's Width of 60.
            Wrap(home).Activate(true);
            Assert.True(home.IsSelected && home.IsContextMenu);
            Assert.Equal(60, home.PathWidth);
            // Deactivate(false) keeps the tab visible, while Deactivate(true) collapses it.
            Wrap(home).Deactivate(false);
            Assert.Equal(Visibility.Visible, home.Visibility);
            home.Opacity = 0.5;
            // View(false) is expected to reset a partly faded tab to full opacity.
            Wrap(home).View(false);
            Assert.Equal(1, home.Opacity);
            Wrap(home).Deactivate(true);
            Assert.Equal(Visibility.Collapsed, home.Visibility);
            Wrap(home).SetText("Home");
            Assert.Equal("Home", home.Title);

            ITransitionObject r = Wrap(ribbon);
            // On the ribbon itself, Activate opens the office menu and Deactivate closes it.
            r.Activate();
            Assert.True(ribbon.IsOfficeMenuOpen);
            r.Deactivate();
            Assert.False(ribbon.IsOfficeMenuOpen);
        }

        [Fact]
        public void InputAndTextWrappers_SetTheirTexts()
        {
            var list = new DropDownList();
            var updown = new NumericUpDown();
            var check = new CheckBox();
            var label = new RibbonLabel();
            var group = new RibbonTabGroup();
            var text = new TextBlock();
            var box = new TextBox();
            var image = new Image();
            var backstage = new BackstageAreaItem();
            // Every control receives both calls, even those whose image is not checked later, so
            // neither call may throw on any of them.
            foreach (object c in new object[] { list, updown, check, label, group, text, box, image, backstage })
            {
                Wrap(c).SetText("X");
                Wrap(c).SetImage("x.png");
            }
            Wrap(list).SetTag("L");
            // The expected order shows which property each wrapper writes: Label for the drop-down
            // list's tag and for the up-down and check box texts, and Title for the tab group.
            Assert.Equal("X|L|X|X|X|X|X|X", string.Join("|", list.Text, list.Label, updown.Label, check.Label, label.Text, group.Title, text.Text, box.Text));
            Assert.Equal(FontManager.UIFontFamily, box.FontFamily.Source);
            Assert.Equal("x.png|x.png|x.png", Uri(list.Source) + "|" + Uri(updown.Source) + "|" + Uri(image.Source));
            // The backstage item's text lands in its "ItemText" part, not in a property of the
            // item.
            Assert.Equal("X", Scene.Find<TextBlock>(backstage, "ItemText").Text);
            Assert.NotNull(Wrap(new Canvas()));
            // A StackPanel has no wrapper, so CreateObject returns null instead of throwing.
            Assert.Null(TransitionObjectBase.CreateObject(new StackPanel()));
        }

        [Fact]
        public void Clicks_ReportTheName_OrATabGroupsDialogImage_AndStopBubbling()
        {
            var names = new List<string>();
            RibbonTabGroup group = new RibbonTabGroup { Name = "Font" };
            RibbonButton inner = new RibbonButton { Name = "Bold" };
            group.Children.Add(inner);
            foreach (FrameworkElement e in new FrameworkElement[] { group, inner })
                Wrap(e).Click += (name, path) => names.Add(name);

            Host.MouseLeftButtonUp(group);
            group.dialogImage = "FontDialog";
            // Once dialogImage is set, the group is expected to report that value instead of its
            // own name.
            Host.MouseLeftButtonUp(group);
            // Only "Bold" is expected for the inner click, so the event must stop at the inner
            // button and not also reach the group.
            Host.MouseLeftButtonUp(inner);

            Assert.Equal(new[] { "Font", "FontDialog", "Bold" }, names);
        }
    }
}
