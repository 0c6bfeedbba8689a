/*
 * Sizes the TopLine element of a submenu background from the layout around it. It reaches that
 * layout by walking up a fixed parent chain: Grid, MenuItem, StackPanel, Grid, MenuItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TransitionCommon {
    public partial class SubmenuBackground2003 : UserControl {
        public SubmenuBackground2003() {
            InitializeComponent();
        }
        /// <summary>
        /// Every Parent cast assumes that exact nesting. If any level has a different type, the
        /// cast gives null and the next access throws NullReferenceException.
        /// </summary>
        private void Rectangle_Loaded(object sender, RoutedEventArgs e) {
            Grid ParentGrid = this.Parent as Grid;
            MenuItem ParentMenuItem = ParentGrid.Parent as MenuItem;
            this.TopLine.Width = ParentGrid.ActualWidth;

            StackPanel ParentStackPanel = ParentMenuItem.Parent as StackPanel;
            Grid GrandparentGrid = ParentStackPanel.Parent as Grid;
            MenuItem GrandparentMenuItem = GrandparentGrid.Parent as MenuItem;
            // Under a top-level item, the line is shortened by the parent item's width. For
            // example, a grid 200 wide with an item 60 wide leaves 140.
            if (GrandparentMenuItem.IsTopLevel) {
                this.TopLine.Width = ParentGrid.ActualWidth - ParentMenuItem.ActualWidth;
            }
            if (Double.IsNaN(this.TopLine.Width)) {
                this.TopLine.Width = ParentGrid.Width;
            }
        }
    }
}
