// The host application's part, and no more: a mock window with a menu bar and a child window under
// a presenter, one sequence played to its end, and the sequences saved again.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Infusion.Silverlight.Controls.Ribbon;
using TransitionCommon;

static class Program
{
    /// <summary>
    /// Sets the Canvas.Left and Canvas.Top attached values and returns the same element, so a
    /// control can be placed inside a collection initializer without a separate statement.
    /// </summary>
    static T At<T>(T element, double x, double y) where T : UIElement
    {
        Canvas.SetLeft(element, x);
        Canvas.SetTop(element, y);
        return element;
    }

    /// <summary>
    /// Child windows get GroupID 1 and other views GroupID 0, which means no group; the element is
    /// linked with SetControl because the metadata keeps it outside its settable properties.
    /// </summary>
    static TransitionViewMetaData View(FrameworkElement view, bool isDefault, bool isChild, double x, double y)
    {
        TransitionViewMetaData md = new TransitionViewMetaData { IsDefaultView = isDefault, IsChildWindow = isChild, GroupID = isChild ? 1 : 0, Location = new Point(x, y) };
        md.SetControl(view);
        return md;
    }

    static int Main(string[] args)
    {
        // Exit codes: 2 for wrong usage, 1 when the sequence does not finish in time, 0 when the
        // sequences were written.
        if (args.Length != 5)
        {
            Console.Error.WriteLine("usage: Example <menu.xml> <items.xml> <sequences.xml> <sequence name> <output.xml>");
            return 2;
        }
        // The Application object is created before any control so that Application.Current exists
        // when RootVisual is assigned below.
        new Application();

        Office2003RootMenuButtonToolBar menuBar = new Office2003RootMenuButtonToolBar { Name = "MenuBar" };
        using (Stream s = File.OpenRead(args[0]))
            menuBar.LoadXML(s);
        menuBar.CreateControls();
        Office2003ControlBase main = new Office2003ControlBase { Name = "MainWindow", Width = 640, Height = 480, Content = new Canvas { Children = {
            menuBar, At(new RibbonButton { Name = "SaveButton", Width = 32, Height = 32 }, 20, 40),
            At(new TextBox { Name = "DocumentText", Width = 400, Height = 300 }, 20, 80) } } };
        Office2003ControlBase dialog = new Office2003ControlBase { Name = "FindDialog", Width = 240, Height = 120, Content = new Canvas { Children = {
            At(new TextBox { Name = "FindWhat", Width = 150, Height = 20 }, 10, 10), At(new BackstageAreaItem { Name = "FindNext", Width = 80, Height = 24 }, 10, 40) } } };
        // Both windows read the same items file, and each gets a fresh stream because reading a
        // stream to its end leaves nothing for a second reader.
        foreach (Office2003ControlBase window in new[] { main, dialog })
        {
            using (Stream s = File.OpenRead(args[1]))
                window.LoadXML(s);
            window.Localize("en");
        }
        main.AddToolBarClickHandling(menuBar);

        // Both windows sit on one canvas inside the presenter; the main window is registered as
        // the default view at (0, 0) and the dialog as a child window at (200, 150).
        TransitionPresenterBase presenter = new TransitionPresenterBase { Content = new Canvas { Children = { main, dialog } } };
        presenter.Views.Add(View(main, true, false, 0, 0));
        presenter.Views.Add(View(dialog, false, true, 200, 150));
        using (Stream s = File.OpenRead(args[2]))
            presenter.LoadXML(s);
        Application.Current.RootVisual = presenter;
        // Pumps the dispatcher until the adorn layer has a parent or five seconds pass; the result
        // is not checked here, unlike the wait for the sequence below.
        Host.RunDispatcher(() => presenter.AdornLayer.Parent != null, TimeSpan.FromSeconds(5));
        presenter.LoadDefaultView();

        TransitionSequence sequence = presenter.GetSequence(args[3]);
        Console.WriteLine("Playing \"{0}\" ({1}), {2} steps", sequence.MenuItemName, sequence.MenuItemText, sequence.Items.Count);
        presenter.RunSequence(sequence);
        // SequenceComplete is set by the presenter when its second pass ends, so a false result
        // after two minutes means the sequence stopped short.
        if (!Host.RunDispatcher(() => sequence.SequenceComplete, TimeSpan.FromMinutes(2)))
        {
            Console.Error.WriteLine("The sequence did not complete.");
            return 1;
        }

        // The cast holds because both views were linked to FrameworkElements when they were built.
        foreach (TransitionViewMetaData md in presenter.Views)
            Console.WriteLine("view {0}: {1}", ((FrameworkElement)md.GetControl()).Name, md.IsActive ? "active" : "closed");
        foreach (AnimationRect mark in presenter.Animations)
            Console.WriteLine("marker at ({0}, {1}), {2} x {3}", Canvas.GetLeft(mark), Canvas.GetTop(mark), mark.LayoutRoot.Width, mark.LayoutRoot.Height);

        // The file name must be set before saving: the save dialog in the Silverlight stub reports
        // a chosen file only when SaveFileName is set, and it creates that file.
        Host.SaveFileName = args[4];
        presenter.SaveXML(Utility.SerializeToString(presenter.Sequences));
        Console.WriteLine("Sequences written to {0}", args[4]);
        return 0;
    }
}
