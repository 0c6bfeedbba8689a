using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace TransitionCommon
{
    public interface IMenuControl
    {
        void CreateControls();
    }

    /// <summary>
    /// Base of the Office 2003 toolbars: reads their items from XML and forwards each item's click
    /// and tooltip through one set of events.
    /// </summary>
    public abstract class Office2003ToolbarBase : UserControl, IMenuControl
    {
        protected List<MenuItemMetaData> metaData = new List<MenuItemMetaData>();
        private List<FrameworkElement> handledElements = new List<FrameworkElement>();

        public string Culture { get; set; }

        public event ClickEventHandler Click;
        public event ToolTipHandler MouseOver;
        public event ToolTipHandler MouseOff;

        public abstract void CreateControls();

        public void LoadXML(Stream xmlStream)
        {
            string xml = "";
            using (StreamReader reader = new StreamReader(xmlStream))
            {
                xml = reader.ReadToEnd();
            }

            // Replaces the list outright; CreateControls must run afterwards to build the items.
            metaData = Utility.DeserializeFromString(xml, metaData.GetType()) as List<MenuItemMetaData>;
        }

        /// <summary>
        /// The element's mouse-up raises Click with its item's name and menu path; entering and
        /// leaving it raise MouseOver and MouseOff with the item's tooltip.
        /// </summary>
        protected void AddMouseEventHandling(FrameworkElement element)
        {
            element.MouseLeftButtonUp += new MouseButtonEventHandler(Item_MouseLeftButtonUp);
            element.MouseEnter += new MouseEventHandler(Item_MouseEnter);
            element.MouseLeave += new MouseEventHandler(Item_MouseLeave);
            handledElements.Add(element);
        }

        public void CleanupMenuItemEventHandlers()
        {
            foreach (FrameworkElement element in handledElements)
            {
                element.MouseLeftButtonUp -= new MouseButtonEventHandler(Item_MouseLeftButtonUp);
                element.MouseEnter -= new MouseEventHandler(Item_MouseEnter);
                element.MouseLeave -= new MouseEventHandler(Item_MouseLeave);
            }
            handledElements.Clear();
        }

        void Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MenuItemMetaData meta = GetMetaData(sender);
            if (Click != null)
            {
                Click(meta.Name, GetMenuPath(meta));
            }
        }

        void Item_MouseEnter(object sender, MouseEventArgs e)
        {
            if (MouseOver != null)
            {
                MouseOver(GetMetaData(sender).Tooltip);
            }
        }

        void Item_MouseLeave(object sender, MouseEventArgs e)
        {
            if (MouseOff != null)
            {
                MouseOff(GetMetaData(sender).Tooltip);
            }
        }

        private MenuItemMetaData GetMetaData(object control)
        {
            foreach (MenuItemMetaData meta in metaData)
            {
                if (meta.GetControl() == control)
                    return meta;
            }
            return null;
        }

        /// <summary>
        /// The texts of the items from the root item down to this one, without their $ marks,
        /// e.g. "File > Open".
        /// </summary>
        private string GetMenuPath(MenuItemMetaData meta)
        {
            string path = meta.Text.Replace("$", "");
            for (string parent = meta.Parent; !String.IsNullOrEmpty(parent); )
            {
                MenuItemMetaData parentMeta = metaData.Find(m => m.Name == parent);
                path = parentMeta.Text.Replace("$", "") + " > " + path;
                parent = parentMeta.Parent;
            }
            return path;
        }

        protected Image GetIconAsImage(string name)
        {
            Image img = new Image();
            img.Source = ConfigManager.GetIcon(name);
            return img;
        }

        /// <summary>
        /// Merges the XAML ResourceDictionary that this library holds under that file name into the
        /// application's resources.
        /// </summary>
        protected void LoadMergedResourceFromFile(string file)
        {
            using (StreamReader reader = new StreamReader(typeof(Office2003ToolbarBase).Assembly.GetManifestResourceStream(file)))
            {
                ResourceDictionary rd = XamlReader.Load(reader.ReadToEnd()) as ResourceDictionary;
                Application.Current.Resources.MergedDictionaries.Add(rd);
            }
        }
    }
}
