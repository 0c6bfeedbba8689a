/*
 * Holds the descriptive data for one ribbon or menu item: name, texts, tooltip, icon name, size
 * and menu details. It also keeps a link to the item's live control and its transition wrapper,
 * which are reached only through the Get and Set methods rather than properties.
 */
using System;
using System.Windows;

namespace TransitionCommon {
    public class RibbonItemMetaData {
        DependencyObject control;
        ITransitionObject transObj;

        /// <summary>
        /// Only Tag, Text, Tooltip and IconName start as empty strings. Name, Text2, MenuTitle,
        /// MenuID, SiblingList and UmbrellaName stay null, and Width and Height stay 0.
        /// </summary>
        public RibbonItemMetaData() {
            Tag = "";
            Text = "";
            Tooltip = "";
            IconName = "";
        }
        /// <summary>
        /// The four-argument form goes through SetRibbonItemMetaData with width and height 0, so
        /// Tag stays null here.
        /// </summary>
        public RibbonItemMetaData(String name, String text, String tooltip, String iconName) {
            SetRibbonItemMetaData(name, text, tooltip, iconName, 0, 0);
        }
        public RibbonItemMetaData(String name, String text, String tooltip, String iconName, int width, int height) {
            SetRibbonItemMetaData(name, text, tooltip, iconName, width, height);
        }

        public int Height { get; set; }
        public String IconName { get; set; }
        public bool IsContextMenu { get; set; }
        public String MenuTitle { get; set; }
        public String MenuID { get; set; }
        public String Name { get; set; }
        public String SiblingList { get; set; }
        public String Tag { get; set; }
        public String Text { get; set; }
        public String Text2 { get; set; }
        public String Tooltip { get; set; }
        public String UmbrellaName { get; set; }
        public int Width { get; set; }

        public DependencyObject GetControl() { return control; }
        public ITransitionObject GetTransObj() { return transObj; }
        public void SetControl(DependencyObject o) { control = o; }
        /// <summary>
        /// Overwrites only these six values and leaves every other property as it was.
        /// </summary>
        public void SetRibbonItemMetaData(String name, String text, String tooltip, String iconName, int width, int height) {
            Name = name;
            Text = text;
            Tooltip = tooltip;
            IconName = iconName;
            Width = width;
            Height = height;
        }
        public void SetTransObj(ITransitionObject o) { transObj = o; }
    }
}
