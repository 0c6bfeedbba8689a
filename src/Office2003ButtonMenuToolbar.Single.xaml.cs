/*
 * Builds a single row of image buttons from the inherited menu metadata and hands each button back
 * to its entry through SetControl. Each entry yields one button, plus a spacer image when the
 * entry asks for a separator. A bool dependency property, BackgroundOff, shows or hides the
 * background rectangle by switching its opacity. CreateControls relies on InitializeComponent
 * having run in the constructor, since it uses LayoutRoot and ToolbarList.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace TransitionCommon
{
    public partial class Office2003ButtonMenuToolbarSingle : Office2003ToolbarBase
    {

        // Using a DependencyProperty as the backing store for BackgroundOff.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BackgroundOffProperty =
            DependencyProperty.Register("BackgroundOff", typeof(bool), typeof(Office2003ButtonMenuToolbarSingle),
            new PropertyMetadata(false, BackgroundOffPropertyChanged)); 
        
        public Office2003ButtonMenuToolbarSingle()
        {
            InitializeComponent();
        }

        public bool BackgroundOff
        {
            get { return (bool)GetValue(BackgroundOffProperty); }
            set { SetValue(BackgroundOffProperty, value); }
        }



        private static void BackgroundOffPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Office2003ButtonMenuToolbarSingle menuRoot = d as Office2003ButtonMenuToolbarSingle;
            // The callback is registered only for this type, so the cast finds the toolbar. True
            // sets opacity to 0, which hides the background, and false sets it to 1. With the
            // default of false the callback does not fire, so the rectangle keeps its XAML opacity
            // until the property is set.
            menuRoot.rectBackground.Opacity = (bool)e.NewValue ? 0 : 1;
        }

        #region IMenuControl members
        public override void CreateControls()
        {
            // add a button for each menu item
            foreach (MenuItemMetaData menu in metaData)
            {
                // This one named entry enlarges both the root and the list to a height of 95. No
                // other entry ever resets that height.
                if (menu.Name == "ContactsExistingAddPicToolbar")
                {
                    this.LayoutRoot.Height = 95;
                    this.ToolbarList.Height = 95;
                }

                Button btn = new Button();                
                AddMouseEventHandling(btn);                
                btn.Name = menu.Name;

                Image img;
                if (!String.IsNullOrEmpty(menu.IconName))
                {
                    img = GetIconAsImage(menu.IconName);
                }
                else
                {
                    img = new Image();
                }
                // The image is 16 wide by default, and a nonzero metadata width overrides it. For
                // example, Width 40 gives a 40×16 image.
                img.Width = 16;

                if (menu.Width != 0)
                {
                    img.Width = menu.Width;
                }

                img.Height = 16;
                img.Margin = new Thickness(3.5, 3, 3.5, 3);
                btn.Content = img;

                ToolbarList.Children.Add(btn);

                if (menu.HasSeperator)
                {
                    Image imgSpacer = new Image();
                    imgSpacer.Width = 6;
                    imgSpacer.Height = 22;
                    imgSpacer.Source = ConfigManager.GetIcon("Images/Small/StandardToolbarSpacer.png");
                    ToolbarList.Children.Add(imgSpacer);
                }
                
                // The template is applied after the button has been added to the list.
                btn.Template = (ControlTemplate)Application.Current.Resources["MenuButtonTemplate2"];                
                // This runs on every iteration, so the toolbar ends up at the last entry's LocX
                // and LocY.
                this.Margin = new Thickness(menu.LocX, menu.LocY, 0, 0);
                menu.SetControl(btn);
            }
        }
        #endregion
    }
}
