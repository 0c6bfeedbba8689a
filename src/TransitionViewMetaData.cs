using System;
using System.Windows;

namespace TransitionCommon {
    /// <summary>
    /// Describes one view of a presenter: where it stands, whether it opens first, and whether it
    /// is a child window of a group (GroupID 0 is no group).
    /// </summary>
    public class TransitionViewMetaData {
        DependencyObject control;

        public int GroupID { get; set; }
        public bool IsActive { get; set; }
        public bool IsChildWindow { get; set; }
        public bool IsDefaultView { get; set; }
        public bool IsLoaded { get; set; }
        public Point Location { get; set; }

        public DependencyObject GetControl() { return control; }
        public void SetControl(DependencyObject o) { control = o; }
    }
}
