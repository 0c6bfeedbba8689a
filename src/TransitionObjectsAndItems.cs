/*
 * Adapts ribbon, menu, input and plain Silverlight controls to ITransitionObject, so a transition
 * can drive any of them through one set of commands. CreateObject chooses a wrapper by the
 * control's runtime type name. Each wrapper's base constructor hooks the control's left mouse
 * button up event and re-raises it as Click. The base class makes every command a no-op, and each
 * subclass overrides only the commands its control supports, using the control reference it casts
 * in its constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Input;

using Infusion.Silverlight;
using Infusion.Silverlight.Controls;
using Infusion.Silverlight.Controls.Ribbon;
using Infusion.Silverlight.Controls.Menu;
using Infusion.Silverlight.Controls.Input;

namespace TransitionCommon {
    /// <summary>
    /// Supplies the click forwarding and do-nothing defaults that every wrapper inherits.
    /// </summary>
    public class TransitionObjectBase : ITransitionObject {
        /// <summary>
        /// The wrapped control. Its Name becomes the identifier passed to Click handlers.
        /// </summary>
        public object Object;
        /// <summary>
        /// Starting from an empty delegate lets the click handler invoke it without a null check,
        /// even when nobody has subscribed.
        /// </summary>
        private ClickEventHandler _myClickEvent = delegate { };
        public event ClickEventHandler Click {
            add { _myClickEvent += value; }
            remove { _myClickEvent -= value; }
        }
        public bool IsTarget = true;
        /// <summary>
        /// o must be a UIElement. A null or non-UIElement argument makes the cast null, and the
        /// subscription then throws NullReferenceException.
        /// </summary>
        public TransitionObjectBase(object o) {
            Object = o;
            (o as UIElement).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(MouseLeftButtonUp);
        }
        /// <summary>
        /// Reports which element was clicked. The name comes from the wrapped Object, but when the
        /// sender is exactly a RibbonTabGroup with a non-empty dialogImage, that value is reported
        /// instead. The exact type comparison means subclasses of RibbonTabGroup do not get this
        /// substitution.
        /// </summary>
        public void MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            string s = (Object as FrameworkElement).Name;
            if (sender.GetType() == typeof(RibbonTabGroup)) {
                RibbonTabGroup tg = sender as RibbonTabGroup;
                if (!String.IsNullOrEmpty(tg.dialogImage)) { s = tg.dialogImage; }
            }
            _myClickEvent(s, String.Empty);
            // Marking the event handled stops the routed event from bubbling, so a wrapped
            // ancestor does not also raise Click for the same press.
            e.Handled = true;
        }

        /// <summary>
        /// Matches the full runtime type name exactly. A subclass of a listed control, or any
        /// unlisted type, falls through and gets null. A null argument throws at GetType.
        /// </summary>
        public static ITransitionObject CreateObject(Object o) {
            switch (o.GetType().ToString()) {
                case "Infusion.Silverlight.Controls.Menu.MenuTitleItem":
                    return new TransitionRibbonMenuTitleItem(o);
                case "Infusion.Silverlight.Controls.Menu.MenuButton":
                    return new TransitionRibbonMenuButton(o);
                case "Infusion.Silverlight.Controls.Menu.LargeMenuItem":
                    return new TransitionRibbonLargeMenuItem(o);
                case "Infusion.Silverlight.Controls.Menu.MenuItem":
                    return new TransitionRibbonMenuItem(o);
                case "Infusion.Silverlight.Controls.Ribbon.RibbonTab":
                    return new TransitionRibbonTab(o);
                case "Infusion.Silverlight.Controls.Ribbon.Ribbon":
                    return new TransitionRibbon(o);
                case "Infusion.Silverlight.Controls.Ribbon.RibbonTabGroup":
                    return new TransitionRibbonTabGroup(o);
                case "Infusion.Silverlight.Controls.Ribbon.RibbonButton":
                    return new TransitionRibbonTabButton(o);
                case "Infusion.Silverlight.Controls.Ribbon.RibbonLabel":
                    return new TransitionRibbonLabel(o);
                case "Infusion.Silverlight.Controls.Input.DropDownList":
                    return new TransitionRibbonDropDownList(o);
                case "Infusion.Silverlight.Controls.Ribbon.RibbonButtonGroupButton":
                    return new TransitionRibbonButtonGroupButton(o);
                case "Infusion.Silverlight.Controls.Input.NumericUpDown":
                    return new TransitionRibbonNumericUpDown(o);
                case "Infusion.Silverlight.Controls.Input.CheckBox":
                    return new TransitionRibbonCheckBox(o);
                case "System.Windows.Controls.TextBlock":
                    return new TransitionTextBlock(o);
                case "System.Windows.Controls.TextBox":
                    return new TransitionTextBox(o);
                case "System.Windows.Controls.Canvas":
                    return new TransitionCanvas(o);
                case "System.Windows.Controls.Image":
                    return new TransitionImage(o);
                case "TransitionCommon.BackstageAreaItem":
                    return new TransitionBackstageAreaItem(o);
                case "Infusion.Silverlight.Controls.Menu.SingleImageMenuItem":
                    return new TransitionRibbonSingleImageMenuItem(o);
            }
            return null;
        }
        /// <summary>
        /// These defaults let callers send any command to any wrapper. A control that does not
        /// support a command simply ignores it.
        /// </summary>
        public virtual void Activate() { }
        public virtual void Deactivate() { }
        public virtual void Activate(bool setOpacity) { }
        public virtual void Deactivate(bool setOpacity) { }
        public virtual void View(bool isContext) { }
        public virtual void Hide() { }
        public virtual void SetText(String text) { }
        public virtual void SetText2(String text) { }
        public virtual void SetTag(String tag) { }
        public virtual void SetImage(String imagePath) { }
        public virtual void SetTitle(String title) { }
    }
    public class TransitionRibbonMenuItem : TransitionObjectBase {
        Infusion.Silverlight.Controls.Menu.MenuItem mi;
        public TransitionRibbonMenuItem(Object o) : base(o) {
            mi = o as Infusion.Silverlight.Controls.Menu.MenuItem;
        }
        /// <summary>
        /// Display text goes to Text, and the tag is shown through Text2.
        /// </summary>
        public override void SetText(String text) { mi.Text = text; }
        public override void SetImage(String imagePath) { mi.Source = ConfigManager.GetIcon(imagePath); }
        public override void Activate() { mi.Select(); }
        public override void SetTag(String tag) { mi.Text2 = tag; }
        public override void Deactivate() { mi.Deselect(); }
    }
    public class TransitionRibbonLargeMenuItem : TransitionObjectBase {
        Infusion.Silverlight.Controls.Menu.LargeMenuItem mi;
        public TransitionRibbonLargeMenuItem(Object o) : base(o) {
            mi = o as Infusion.Silverlight.Controls.Menu.LargeMenuItem;
        }
        public override void SetText(String text) { mi.Text = text; }
        /// <summary>
        /// SetText2 and SetTag both write Text2, so whichever is called later wins.
        /// </summary>
        public override void SetText2(String text) { mi.Text2 = text; }
        public override void SetImage(String imagePath) { mi.Source = ConfigManager.GetIcon(imagePath); }
        public override void Activate() { mi.Select(); }
        public override void SetTag(String tag) { mi.Text2 = tag; }
        public override void Deactivate() { mi.Deselect(); }
    }
    public class TransitionRibbonMenuTitleItem : TransitionObjectBase {
        /// <summary>
        /// Title items support only text and selection; images and tags are ignored.
        /// </summary>
        MenuTitleItem mi;
        public TransitionRibbonMenuTitleItem(Object o) : base(o) {
            mi = o as MenuTitleItem;
        }
        public override void SetText(String text) { mi.Text = text; }
        public override void Activate() { mi.Select(); }
        public override void Deactivate() { mi.Deselect(); }
    }
    public class TransitionRibbonSingleImageMenuItem : TransitionObjectBase {
        SingleImageMenuItem mi;
        public TransitionRibbonSingleImageMenuItem(Object o) : base(o) {
            mi = o as SingleImageMenuItem;
        }
        /// <summary>
        /// This item supports only an image and selection; SetText is ignored.
        /// </summary>
        public override void SetImage(String imagePath) { mi.Source = ConfigManager.GetIcon(imagePath); }
        public override void Activate() { mi.Select(); }
        public override void Deactivate() { mi.Deselect(); }
    }
    public class TransitionRibbonMenuButton : TransitionObjectBase {
        MenuButton button;
        public TransitionRibbonMenuButton(Object o) : base(o) {
            button = o as MenuButton;
        }
        public override void SetImage(String imagePath) { button.Source = ConfigManager.GetIcon(imagePath); }
        /// <summary>
        /// Mimics a real press by calling the icon surface's down handler and then its up handler,
        /// in that order. Null sender and args are passed, so those handlers must not use them.
        /// </summary>
        public override void Activate() {
            button.canvasMenuButtonIconClickSurface_MouseLeftButtonDown(null, null);
            button.canvasMenuButtonIconClickSurface_MouseLeftButtonUp(null, null);
        }
    }
    public class TransitionRibbonTab : TransitionObjectBase {
        RibbonTab tab;
        public TransitionRibbonTab(Object o) : base(o) {
            tab = o as RibbonTab;
        }
        public override void SetText(String text) { tab.Title = text; }
        /// <summary>
        /// Plain Activate only selects the tab and leaves its visibility and context state
        /// untouched.
        /// </summary>
        public override void Activate() { Activate(false); }
        public override void Activate(bool setOpacity) {
            // With setOpacity true, the tab is first shown as a context tab before it is selected.
            if (setOpacity) View(true);
            // Selection is by position: the tab's index in its parent ribbon's Tabs becomes
            // SelectedTabIndex.
            tab.ParentRibbon.SelectedTabIndex = tab.ParentRibbon.Tabs.IndexOf(tab);
        }
        public override void View(bool isContext) {
            tab.IsContextMenu = isContext;
            // A context tab recomputes its path figures from its current ActualWidth, so the tab
            // should already be laid out for the outline to fit.
            if (isContext) { tab.SetPathWidthFigures(tab.ActualWidth); }
            tab.Visibility = Visibility.Visible;
            // Only raises opacity, so a tab faded partway by an animation becomes fully opaque.
            if (tab.Opacity < 1) { tab.Opacity = 1; }
        }
        public override void Deactivate() { Deactivate(false); }
        public override void Deactivate(bool setOpacity) {
            // Deactivating does not change the ribbon's selected tab. With setOpacity true it only
            // collapses the tab, and the base call does nothing.
            if (setOpacity) { Hide(); }
            base.Deactivate();
        }
        public override void Hide() { tab.Visibility = Visibility.Collapsed; }
    }
    public class TransitionRibbonTabGroup : TransitionObjectBase {
        RibbonTabGroup tg;
        public TransitionRibbonTabGroup(Object o) : base(o) {
            tg = o as RibbonTabGroup;
        }
        public override void SetText(String text) { tg.Title = text; }
    }
    public class TransitionRibbonTabButton : TransitionObjectBase {
        RibbonButton tb;
        public TransitionRibbonTabButton(Object o) : base(o) {
            tb = o as RibbonButton;
        }
        public override void SetText(String text) { tb.Text = text; }
        public override void SetImage(String imagePath) { tb.Source = ConfigManager.GetIcon(imagePath); }
        public override void Activate() {
            // The orange background marks the button as active until Deactivate resets it to null.
            // The up handler then runs the button's click behaviour.
            tb.Background=new SolidColorBrush( Colors.Orange);
            tb.canvasClickSurface_MouseLeftButtonUp(null, null);
        }
        public override void Deactivate() { tb.Background = null; }
        public override void SetTitle(String title) { tb.SetMenuTitle(title); }
    }
    public class TransitionRibbon : TransitionObjectBase {
        Ribbon r;
        public TransitionRibbon(Object o) : base(o) {
            r = o as Ribbon;
        }
        public override void SetImage(String imagePath) { r.Source = ConfigManager.GetIcon(imagePath); }
        /// <summary>
        /// Activate and Deactivate both toggle the same state, so they must alternate. Calling
        /// Activate twice leaves the Office button as it started.
        /// </summary>
        public override void Activate() { r.ToggleOfficeButton(); }
        public override void Deactivate() { r.ToggleOfficeButton(); }
    }
    public class TransitionRibbonDropDownList : TransitionObjectBase {
        DropDownList ddl;
        public TransitionRibbonDropDownList(Object o) : base(o) {
            ddl = o as DropDownList;
        }
        public override void SetText(String text) { ddl.Text = text; }
        /// <summary>
        /// The tag is shown as the list's Label, while the text goes to Text.
        /// </summary>
        public override void SetTag(String text) { ddl.Label = text; }
        public override void SetImage(String imagePath) { ddl.Source = ConfigManager.GetIcon(imagePath); }
    }
    public class TransitionRibbonButtonGroupButton : TransitionObjectBase {
        RibbonButtonGroupButton rbgb;
        public TransitionRibbonButtonGroupButton(Object o) : base(o) {
            rbgb = o as RibbonButtonGroupButton;
        }
        public override void SetImage(String imagePath) { rbgb.Source = ConfigManager.GetIcon(imagePath); }
        /// <summary>
        /// Same down-then-up simulated press as the menu button, with null arguments.
        /// </summary>
        public override void Activate() {
            rbgb.canvasRibbonButtonIconClickSurface_MouseLeftButtonDown(null, null);
            rbgb.canvasRibbonButtonIconClickSurface_MouseLeftButtonUp(null, null);
        }
    }
    public class TransitionRibbonNumericUpDown : TransitionObjectBase {
        NumericUpDown nud;
        public TransitionRibbonNumericUpDown(Object o)
            : base(o) {
            nud = o as NumericUpDown;
        }
        public override void SetImage(String imagePath) { nud.Source = ConfigManager.GetIcon(imagePath); }
        /// <summary>
        /// For this control and the check box, SetText writes the Label.
        /// </summary>
        public override void SetText(String text) { nud.Label = text; }
    }
    public class TransitionRibbonCheckBox : TransitionObjectBase {
        Infusion.Silverlight.Controls.Input.CheckBox cb;
        public TransitionRibbonCheckBox(Object o) : base(o) {
            cb = o as Infusion.Silverlight.Controls.Input.CheckBox;
        }
        public override void SetText(String text) { cb.Label = text; }
    }
    public class TransitionRibbonLabel : TransitionObjectBase {
        RibbonLabel rl;
        /// <summary>
        /// Supports text only; every other command uses the base no-op.
        /// </summary>
        public TransitionRibbonLabel(Object o) : base(o) { rl = o as RibbonLabel; }
        public override void SetText(String txt) { rl.Text = txt; }
    }
    public class TransitionBackstageAreaItem : TransitionObjectBase {
        BackstageAreaItem bai;
        public TransitionBackstageAreaItem(Object o) : base(o) { bai = o as BackstageAreaItem; }
        /// <summary>
        /// Text and selection go through the item's own methods rather than properties.
        /// </summary>
        public override void SetText(String text) { bai.SetText(text); }
        public override void Activate() { bai.Select(); }
        public override void Deactivate() { bai.DeSelect(); }
    }
    public class TransitionTextBox : TransitionObjectBase {
        System.Windows.Controls.TextBox ltb;
        public TransitionTextBox(Object o) : base(o) { ltb = o as System.Windows.Controls.TextBox; }
        /// <summary>
        /// Fonts are reapplied after every text change, through FontManager.
        /// </summary>
        public override void SetText(String text) { ltb.Text = text; FontManager.SetTextBoxFonts(ltb); }
    }
    public class TransitionTextBlock : TransitionObjectBase {
        TextBlock tb;
        public TransitionTextBlock(Object o) : base(o) { tb = o as TextBlock; }
        /// <summary>
        /// Same pattern as the text box: set the text, then apply FontManager's fonts to the block.
        /// </summary>
        public override void SetText(String text) { tb.Text = text; FontManager.SetTextBlockFonts(tb); }
    }
    /// <summary>
    /// No commands are overridden, so a Canvas only forwards clicks.
    /// </summary>
    public class TransitionCanvas : TransitionObjectBase {
        Canvas c;
        public TransitionCanvas(Object o) : base(o) { c = o as Canvas; }
    }
    public class TransitionImage : TransitionObjectBase {
        System.Windows.Controls.Image i;
        public TransitionImage(Object o) : base(o) { i = o as System.Windows.Controls.Image; }
        /// <summary>
        /// Image paths are resolved through ConfigManager.GetIcon, like every other wrapper here
        /// that accepts an image.
        /// </summary>
        public override void SetImage(String imagePath) { i.Source = ConfigManager.GetIcon(imagePath); }
    }
}
