using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using Infusion.Silverlight.Controls;

namespace TransitionCommon
{
  public enum TransitionCommandType { Animate, Activate };
  public delegate void ClickEventHandler(string senderName, string pathText);
  public delegate void ToolTipHandler(string toolTip);
  public enum ToolTipTypes { Empty, Normal, Help, Optional, Removed, Menu, NormalBlue, BlueDeveloper, None };


  public class Utility
  {


    #region Tree Navigation
    /// <summary>
    /// Drills down in the given item to find the item with the given name.
    /// We can't just use FindName() becuase the Main Application
    /// embedds the source for the WPFControls, and that means the WPFControls are not
    /// named within the Main Applications Name Space.  
    /// In addition some elements have the name 
    /// of "(null)" which looks like valid name but isn't.
    /// At the top level, you will want to send 'this'.
    /// </summary>
    public static DependencyObject GetChildByName(DependencyObject reference, string name)
    {
      DependencyObject itemFound = null;

      // This is a depth-first search: each child is checked by name, then searched recursively,
      // and Menu children also have their items checked.
      int count = VisualTreeHelper.GetChildrenCount(reference);

      for (int i = 0; i < count && itemFound == null; i++)
      {
        DependencyObject item = VisualTreeHelper.GetChild(reference, i);
        // A null Name makes ToString throw here, so elements are expected to carry a string name.
        string itemName = item.GetValue(FrameworkElement.NameProperty).ToString();

        if (itemName == name)
          return item;

        itemFound = GetChildByName(item, name);


        // Menu items are not reached by VisualTreeHelper, so they are searched here once the
        // visual search of the menu finds nothing. The exact type is compared, so subclasses of
        // Menu are skipped.
        if (itemFound == null && item.GetType() == typeof(Infusion.Silverlight.Controls.Menu.Menu))
        {
          var menu = item as Infusion.Silverlight.Controls.Menu.Menu;
          foreach (Infusion.Silverlight.Controls.Menu.IMenuItem mi in menu.MenuItems)
          {
            if (mi.GetType() == typeof(Infusion.Silverlight.Controls.Menu.MenuItem))
            {
              var menuItem = mi as Infusion.Silverlight.Controls.Menu.MenuItem;
              if (menuItem.Name == name)
                return menuItem;
            }
            else if (mi.GetType() == typeof(Infusion.Silverlight.Controls.Menu.LargeMenuItem))
            {
              var menuLargeItem = mi as Infusion.Silverlight.Controls.Menu.LargeMenuItem;
              if (menuLargeItem.Name == name)
                return menuLargeItem;
            }
            else if (mi.GetType() == typeof(Infusion.Silverlight.Controls.Menu.ButtonGroupMenuItem))
            {
              var buttonItem = mi as Infusion.Silverlight.Controls.Menu.ButtonGroupMenuItem;
              // Button groups are visual elements, so they are searched recursively instead of
              // matched by their own name.
              DependencyObject buttonFound = GetChildByName(buttonItem, name);
              if (buttonFound != null)
                return buttonFound;
            }

            else     if (mi.GetType() == typeof(Infusion.Silverlight.Controls.Menu.MenuTitleItem))
            {
              var menuTitleItem = mi as Infusion.Silverlight.Controls.Menu.MenuTitleItem;
              if (menuTitleItem.Name == name)
                return menuTitleItem;
            }
            
            else        if (mi.GetType() == typeof(Infusion.Silverlight.Controls.Menu.SingleImageMenuItem))
            {
              var singleItem = mi as Infusion.Silverlight.Controls.Menu.SingleImageMenuItem;
              if (singleItem.Name == name)
                return singleItem;
            }

          }

        }

      }

      return itemFound;
    }

    public static string SerializeToString(object theObject) 
    {
      // The serializer is built from the runtime type, so derived objects are written with all
      // their own members.
      XmlSerializer xs = new XmlSerializer(theObject.GetType());
      StringBuilder sb = new StringBuilder();      
      using (StringWriter sw = new StringWriter(sb))
      {
        // The writer is disposed before the builder is read. The StringBuilder keeps its contents
        // after disposal.
        xs.Serialize(sw, theObject);
      }

      return sb.ToString();
    }

    /// <summary>
    /// The caller must pass the type that was serialized and cast the result to it. Malformed XML
    /// throws from Deserialize.
    /// </summary>
    public static object DeserializeFromString(string xml,Type theType) 
    {
      XmlSerializer xs = new XmlSerializer(theType);
      object so = null;
      using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
      {
        so = xs.Deserialize(reader);
      }

      return so;
    }
    #endregion
  }

  #region TransitionInterfaces
  /// <summary>
  /// These interfaces are desinged to mimic the interfaces used to
  /// separate Views from Presenters in the Ice/CAB Framewok.  Basically
  /// they are my own version of such an interface.
  /// </summary>

  public interface ITransitionViewPassive
  {
    void Deactivate(string itemName);
    void Activate(string itemName);
    event ClickEventHandler Click;
  }

  /// <summary>
  /// A view that we can interact with  / behaves similar to a view
  /// </summary>
  public interface ITransitionViewInteractive
  {
    event ClickEventHandler Click;
    event ToolTipHandler MouseOver;
    event ToolTipHandler MouseOff;
  }

  /// <summary>
  /// An object for the given view WILL HAVE.  These are conceptually
  /// considered 'one' item.  Actually, they are made up of a TextBlock and Image
  /// Used for the list of items in the Briefing Room Page/print form page.
  /// </summary>
  public interface ITransitionObject
  {
    void Activate();
    void Activate(bool setOpacity);
    void View(bool isContext);
    void Deactivate();
    void Deactivate(bool setOpacity);
    void Hide();
    void SetText(string text);
    void SetText2(string text);
    void SetTag(string tag);
    void SetImage(string image);
    void SetTitle(string title);

    event ClickEventHandler Click;
  }
  #endregion


  public interface ITransitionView
  {

    void Localize(string language);

    UIElement GetItem(string name);
    void AnimateIn();
    void AnimateOut();
    Storyboard GetAnimateInSB();
    Storyboard GetAnimateOutSB();
    void AddChildWindow(FrameworkElement ele, Point point);
  }
}
