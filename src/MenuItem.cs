using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TransitionCommon
{
    /// <summary>
    /// An item of the Office 2003 menu bar: a label with an optional icon and shortcut. An item
    /// holding a submenu has it as its Content, shown while IsOpen.
    /// </summary>
    public class MenuItem : ContentControl
    {
        public object Label { get; set; }
        public ImageSource Icon { get; set; }
        public string Shortcut { get; set; }
        public bool SubmenuIndicator { get; set; }
        public bool IsOpen { get; set; }

        /// <summary>
        /// True where no MenuItem stands above this one.
        /// </summary>
        public bool IsTopLevel
        {
            get
            {
                for (FrameworkElement fe = this.Parent as FrameworkElement; fe != null; fe = fe.Parent as FrameworkElement)
                {
                    if (fe is MenuItem)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A click on an item holding a submenu opens or closes it; a click inside the submenu
        /// leaves it as it is.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (SubmenuIndicator && e.OriginalSource == this)
                IsOpen = !IsOpen;
        }
    }
}
