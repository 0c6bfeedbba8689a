/*
 * Runs transition sequences through a presenter holding two mock windows, pumping the dispatcher
 * with Scene.Run until each sequence reports completion. The tests check which views become
 * active, where Animate markers land, how long the two passes take, and what cleanup resets. They
 * also check how activating one view closes others by group, and how an element renders to a
 * bitmap. Each test builds a fresh presenter and sets it as Application.Current.RootVisual, so
 * state carries over only through statics such as ConfigManager.MetaData, which one test resets
 * itself.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Infusion.Silverlight.Controls.Ribbon;
using Xunit;

namespace TransitionCommon.Tests
{
    /// <summary>
    /// A presenter holding a primary window (a ribbon button at 10,20) and a child window of group 1
    /// (a backstage item at 5,6) that opens at 100,50 inside the active window.
    /// </summary>
    public class PresenterTests
    {
        readonly RibbonButton save = Scene.At(new RibbonButton { Name = "Save", Width = 40, Height = 30 }, 10, 20);
        readonly BackstageAreaItem findNext = Scene.At(new BackstageAreaItem { Name = "FindNext", Width = 50, Height = 10 }, 5, 6);
        readonly Office2003ControlBase main, dialog;
        /// <summary>
        /// The presenter's Content is a Canvas holding both windows; a child view is moved out of
        /// it into the active window's canvas when activated.
        /// </summary>
        readonly TransitionPresenterBase presenter = new TransitionPresenterBase { Content = new Canvas() };

        public PresenterTests()
        {
            new Application();
            main = Scene.Window("Main", save);
            dialog = Scene.Window("Find", findNext);
            ((Canvas)presenter.Content).Children.Add(main);
            ((Canvas)presenter.Content).Children.Add(dialog);
            // Main is registered first as a non-child, so AddView marks it the default view.
            AddView(main, false, 0, 0, 0);
            AddView(dialog, true, 1, 100, 50);
            Application.Current.RootVisual = presenter;
            // The adorn layer has to be in the visual tree before loading the default view, so the
            // constructor waits for it to gain a parent.
            Assert.True(Scene.Run(() => presenter.AdornLayer.Parent != null));
            presenter.LoadDefaultView();
        }

        TransitionViewMetaData AddView(FrameworkElement view, bool child, int group, double x, double y)
        {
            // IsDefaultView is set only for a non-child view added while Views is still empty.
            TransitionViewMetaData md = new TransitionViewMetaData { IsChildWindow = child, GroupID = group, Location = new Point(x, y), IsDefaultView = !child && presenter.Views.Count == 0 };
            md.SetControl(view);
            presenter.Views.Add(md);
            return md;
        }

        /// <summary>
        /// Steps come in pairs of command type and name, all sharing one delay; an odd count
        /// indexes past the end, and a wrong type fails the cast.
        /// </summary>
        static TransitionSequence Sequence(int delay, params object[] steps)
        {
            TransitionSequence s = new TransitionSequence { MenuItemName = "Find" };
            for (int i = 0; i < steps.Length; i += 2)
                s.Items.Add(new TransitionSequenceItem { CommandType = (TransitionCommandType)steps[i], Name = (string)steps[i + 1], Delay = delay });
            return s;
        }

        /// <summary>
        /// A backstage item counts as selected when its ItemHighlight rectangle is fully opaque.
        /// </summary>
        bool Selected(BackstageAreaItem item) { return Scene.Find<Rectangle>(item, "ItemHighlight").Opacity == 1; }

        [Fact]
        public void RunSequence_ActivatesAcrossViews_MarksAnimateSteps_AndCompletes()
        {
            // Activating FindNext brings the dialog up; the Animate steps then mark Save and
            // FindNext.
            TransitionSequence s = Sequence(150, TransitionCommandType.Activate, "Save", TransitionCommandType.Activate, "FindNext",
                TransitionCommandType.Animate, "Save", TransitionCommandType.Animate, "FindNext");
            Stopwatch watch = Stopwatch.StartNew();

            presenter.RunSequence(s);
            Assert.True(Scene.Run(() => s.SequenceComplete));

            // Both passes wait each step's Delay.
            Assert.True(watch.ElapsedMilliseconds >= 2 * 4 * 150);
            Assert.True(presenter.Views[1].IsActive && presenter.Views[1].IsLoaded);
            // Activation has moved the dialog into the main window's canvas.
            Assert.Same(main.Content, dialog.Parent);
            Assert.NotNull(save.Background);
            Assert.True(Selected(findNext));
            Assert.Equal(2, presenter.Animations.Count);
            AnimationRect[] marks = presenter.Animations.ToArray();
            // Save's marker sits at the button's own 10,20 and takes its 40×30 size.
            Assert.Equal(new[] { 10.0, 20, 40, 30 }, new[] { Canvas.GetLeft(marks[0]), Canvas.GetTop(marks[0]), marks[0].LayoutRoot.Width, marks[0].LayoutRoot.Height });
            // FindNext's marker left/top is the dialog location 100,50 plus the item offset 5,6,
            // giving 105,56.
            Assert.Equal(new[] { 105.0, 56, 50, 15 }, new[] { Canvas.GetLeft(marks[1]), Canvas.GetTop(marks[1]), marks[1].LayoutRoot.Width, marks[1].LayoutRoot.Height });
        }

        [Fact]
        public void RunSequence_StepWithoutDelay_WaitsTheConfiguredDefault()
        {
            // ActivationDelay and AnimationDelay are set through a config XML stream; the finally
            // block restores the defaults so the static config does not leak into other tests.
            ConfigManager.LoadXML(Scene.Stream(Utility.SerializeToString(new ConfigMetaData { ActivationDelay = 20, AnimationDelay = 20 })));
            try
            {
                TransitionSequence s = Sequence(0, TransitionCommandType.Activate, "Save");
                // With Delay 0, the first pass waits 200 ms and the second the configured 20 ms,
                // about 220 ms in total. Falling back to 500 ms would take about 700 ms, above the
                // 650 ms ceiling.
                Stopwatch watch = Stopwatch.StartNew();
                presenter.RunSequence(s);
                Assert.True(Scene.Run(() => s.SequenceComplete));
                // The first pass waits 200 ms, the second the configured 20 ms, not the default 500.
                Assert.InRange(watch.ElapsedMilliseconds, 200, 650);
            }
            finally
            {
                ConfigManager.MetaData = new ConfigMetaData();
            }
        }

        [Fact]
        public void SequenceCleanup_DeactivatesItems_AndClearAnimations_RemovesMarkers()
        {
            TransitionSequence s = Sequence(10, TransitionCommandType.Activate, "Save", TransitionCommandType.Activate, "FindNext",
                TransitionCommandType.Animate, "Save", TransitionCommandType.Activate, "Main");
            presenter.RunSequence(s);
            Assert.True(Scene.Run(() => s.SequenceComplete));
            AnimationRect mark = presenter.Animations[0];

            // SequenceCleanup undoes item activation, clearing Save's background and the backstage
            // highlight. ClearAnimations removes the markers from the adorn layer and collapses
            // it.
            presenter.SequenceCleanup();
            presenter.ClearAnimations();

            Assert.Null(save.Background);
            Assert.False(Selected(findNext));
            Assert.Empty(presenter.Animations);
            Assert.DoesNotContain(mark, presenter.AdornLayer.Children);
            Assert.Equal(Visibility.Collapsed, presenter.AdornLayer.Visibility);
        }

        [Fact]
        public void ShowAllElements_MarksEveryAnimateStepAtOnce()
        {
            // A tab group named Home at 60,70 is added to main, and main is rebound to both Save
            // and Home.
            Scene.Bind(main, new[] { Scene.At(new RibbonTabGroup { Name = "Home" }, 60, 70) }, "Save", "Home");
            TransitionSequence s = Sequence(10, TransitionCommandType.Animate, "Save", TransitionCommandType.Activate, "Save",
                TransitionCommandType.Animate, "Home_Dialog");
            presenter.RunSequence(s);

            // Called before the sequence finishes, this marks both Animate steps at once and skips
            // the Activate step. The Home_Dialog step lands at Home's left of 60.
            presenter.showAllElements();

            Assert.Equal(2, presenter.Animations.Count);
            Assert.Equal(60, Canvas.GetLeft(presenter.Animations[1]));
            Assert.Equal(Visibility.Visible, presenter.AdornLayer.Visibility);
            // The sequence still runs to completion after every marker has been shown.
            Assert.True(Scene.Run(() => s.SequenceComplete));
        }

        [Fact]
        public void RunSequence_SelectsARibbonTab_AndCleansUpAfter()
        {
            RibbonTab insert = new RibbonTab { Name = "Insert" };
            // Insert is the second tab, so activating it should set SelectedTabIndex to 1.
            Ribbon ribbon = new Ribbon { Tabs = { new RibbonTab(), insert } };
            Scene.Bind(main, new[] { ribbon }, "Insert");
            // FindItem and GetItem both resolve the bound name to the tab itself.
            Assert.Same(insert, main.FindItem("Insert"));
            Assert.Same(insert, main.GetItem("Insert"));
            TransitionSequence s = Sequence(10, TransitionCommandType.Activate, "Insert");

            presenter.RunSequence(s);
            Assert.True(Scene.Run(() => s.SequenceComplete));
            Assert.Equal(1, ribbon.SelectedTabIndex);
            presenter.SequenceCleanup();
        }

        [Fact]
        public void Views_DefaultShown_ChildMovedIntoActiveWindow_HiddenAgain()
        {
            Assert.Same(main, presenter.GetActiveParent());
            // Before activation, a child window is invisible and ignores hit testing.
            Assert.Equal(0, dialog.Opacity);
            Assert.False(dialog.IsHitTestVisible);

            presenter.ActivateView(dialog);
            Assert.Same(main.Content, dialog.Parent);
            // Activation places the dialog at its view Location of 100,50 inside the main window's
            // canvas.
            Assert.Equal(new Point(100, 50), new Point(Canvas.GetLeft(dialog), Canvas.GetTop(dialog)));
            Assert.Equal(1, dialog.Opacity);

            // HideAllChildWindows marks child views inactive and hides them, while the main window
            // stays the active parent.
            presenter.HideAllChildWindows();
            Assert.False(presenter.Views[1].IsActive);
            Assert.Equal(0, dialog.Opacity);
            Assert.Same(main, presenter.GetActiveParent());
        }

        [Fact]
        public void ActivateView_PrimaryClosesAll_ChildClosesOnlyItsOwnGroup()
        {
            Office2003ControlBase[] views = Enumerable.Range(0, 5).Select(i => new Office2003ControlBase { Name = "V" + i, Content = new Canvas() }).ToArray();
            // Group 1 is shared by V0 and V1, group 2 is V2 alone, and V3 and V4 are in group 0.
            int[] groups = { 1, 1, 2, 0, 0 };
            TransitionViewMetaData[] md = views.Select((v, i) => AddView(v, true, groups[i], 0, 0)).ToArray();
            foreach (Office2003ControlBase v in views)
                ((Canvas)presenter.Content).Children.Add(v);
            Func<string> active = () => string.Concat(presenter.Views.Select(v => v.IsActive ? "1" : "0"));

            // Activated in order V0 to V4, V1 closes V0 because they share group 1, while the
            // group 0 views close nothing, V3 and V4 included.
            foreach (Office2003ControlBase v in views)
                presenter.ActivateView(v);
            // main, the hidden dialog, V0..V4: V1 closed V0 of its group; group 0 closes nothing.
            Assert.Equal("1001111", active());

            Office2003ControlBase other = new Office2003ControlBase { Name = "Other" };
            ((Canvas)presenter.Content).Children.Add(other);
            AddView(other, false, 0, 0, 0);
            // Activating a primary view closes every other view, the main window and all children
            // included.
            presenter.ActivateView(other);
            Assert.Equal("00000001", active());
            Assert.Same(other, presenter.GetActiveParent());
        }

        [Fact]
        public void RenderElement_CapturesAtFullOpacity_AndSizesTheImage()
        {
            // The reduced opacity shows that capture happens at full opacity and that the original
            // value is put back afterwards.
            save.Opacity = 0.3;
            Image image = new Image();

            presenter.RenderElement(save, image, true);

            WriteableBitmap bmp = (WriteableBitmap)image.Source;
            // The image and bitmap are both 40×30, Save's size.
            Assert.Equal(new[] { 40.0, 30, 40, 30 }, new[] { image.Width, image.Height, bmp.PixelWidth, bmp.PixelHeight });
            Assert.Equal(0.3, save.Opacity);
        }
    }
}
