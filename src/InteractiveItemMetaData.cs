using System;
using System.Windows;

namespace TransitionCommon {
    /// <summary>
    /// Describes one item of a mock window and links it to its control and wrapper, which are set
    /// separately after construction.
    /// </summary>
    public class InteractiveItemMetaData {
        DependencyObject control;
        ITransitionObject transObj;

        public InteractiveItemMetaData() {
            Text = "";
            Tooltip = "";
            IconName = "";
        }
        public InteractiveItemMetaData(String name, String text, String tooltip, String iconName, int width) {
            Name = name;
            Text = text;
            Tooltip = tooltip;
            IconName = iconName;
            Width = width;
        }

        public String IconName { get; set; }
        public String Name { get; set; }
        public String Text { get; set; }
        public String Tooltip { get; set; }
        public int Width { get; set; }

        public DependencyObject GetControl() { return control; }
        public ITransitionObject GetTransObj() { return transObj; }
        public void SetControl(DependencyObject o) { control = o; }
        public void SetTransObj(ITransitionObject o) { transObj = o; }
    }

    /// <summary>
    /// One item of an Office 2003 menu bar or button toolbar; Parent names the item whose submenu
    /// holds it.
    /// </summary>
    public class MenuItemMetaData : InteractiveItemMetaData {
        public bool HasChildren { get; set; }
        public bool HasSeperator { get; set; }
        public double LocX { get; set; }
        public double LocY { get; set; }
        public String Parent { get; set; }
        public String Shortcut { get; set; }
        public ToolTipTypes ToolTipType { get; set; }
    }
}
