using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using TransitionCommon;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TransitionCommon.Tests
{
    /// <summary>Does what a host application does: builds mock windows, runs the dispatcher.</summary>
    static class Scene
    {
        public static Stream Stream(string text) { return new MemoryStream(Encoding.UTF8.GetBytes(text)); }

        public static T At<T>(T element, double x, double y) where T : UIElement
        {
            Canvas.SetLeft(element, x);
            Canvas.SetTop(element, y);
            return element;
        }

        /// <summary>A mock window whose Canvas holds the controls, bound to items of their names.</summary>
        public static Office2003ControlBase Window(string name, params FrameworkElement[] controls)
        {
            Office2003ControlBase window = new Office2003ControlBase { Name = name, Content = new Canvas() };
            Bind(window, controls, controls.Select(c => c.Name).ToArray());
            return window;
        }

        /// <summary>Adds the controls to the window's Canvas and binds the window to items of these names.</summary>
        public static void Bind(Office2003ControlBase window, FrameworkElement[] controls, params string[] items)
        {
            foreach (FrameworkElement c in controls)
                ((Canvas)window.Content).Children.Add(c);
            window.LoadXML(Stream(Utility.SerializeToString(items.Select(n => new InteractiveItemMetaData(n, "", "", "", 0)).ToList())));
            window.Localize("en");
        }

        public static bool Run(Func<bool> until, int ms = 5000) { return Host.RunDispatcher(until, TimeSpan.FromMilliseconds(ms)); }

        public static T Find<T>(DependencyObject root, string name) where T : class { return Utility.GetChildByName(root, name) as T; }
    }
}
