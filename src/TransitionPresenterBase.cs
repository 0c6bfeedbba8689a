/*
 * Presents views on one canvas and plays scripted sequences over them, each a list of named steps
 * that activate an element or mark it with an animated rectangle on an overlay layer. RunSequence
 * plays a sequence in two timer-driven passes, the first activating elements and their owning
 * views, the second drawing markers, while a shared step index and a view-loaded flag make both
 * passes wait whenever a view is being moved. ActivateView keeps active state in each view's
 * metadata, closing other primary windows or grouped child windows and moving child windows into
 * the active primary view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Infusion.Silverlight.Controls.Ribbon;
using System.Windows.Threading;


namespace TransitionCommon
{
    public class TransitionPresenterBase : UserControl
    {
        public delegate void SimpleEventHandler();
        /// <summary>
        /// Starts with an empty handler so LoadComplete can raise it without a null check;
        /// LoadComplete is protected, so only subclasses fire it.
        /// </summary>
        public event SimpleEventHandler LoadCompleted = delegate
        {
        };

        /// <summary>
        /// Markers currently on the overlay; ClearAnimations stops and removes them.
        /// </summary>
        public List<AnimationRect> Animations = new List<AnimationRect>();
        public List<TransitionViewMetaData> Views = new List<TransitionViewMetaData>();
        public List<TransitionSequence> Sequences = new List<TransitionSequence>();
        /// <summary>
        /// Overlay added on Loaded; markers are placed on it in presenter coordinates.
        /// </summary>
        public Canvas AdornLayer = new Canvas();

        /// <summary>
        /// Gate read by both passes: while false no step runs. ActivateView clears it when it moves
        /// a view, and NewView_Loaded or a repeat ActivateView sets it again.
        /// </summary>
        bool viewHasLoaded = true;
        /// <summary>
        /// sequencerTimer drives the marker pass every 50 ms and AllElementsDelay the activation
        /// pass every 5 ms; each tick runs at most one step, and only once DateTime.Now reaches
        /// that pass's own next-time field.
        /// </summary>
        DispatcherTimer sequencerTimer = new DispatcherTimer();
        DispatcherTimer AllElementsDelay = new DispatcherTimer();
        DateTime nextTime = DateTime.Now;
        DateTime nextTime2 = DateTime.Now;
        TransitionSequence curSequence = null;
        /// <summary>
        /// Index of the next step, shared by both passes; each pass resets it to 0 on finishing so
        /// the next starts from the first step, and ActivateElement may step it back.
        /// </summary>
        int commandIndex = 0;

        public TransitionPresenterBase()
        {
            this.Loaded += new RoutedEventHandler(TransitionPresenterBase_Loaded);

            sequencerTimer.Interval = new TimeSpan(0, 0, 0, 0, 50);
            sequencerTimer.Tick += new EventHandler(SequencerTimer_Tick);

            AllElementsDelay.Interval = new TimeSpan(0, 0, 0, 0, 5);
            AllElementsDelay.Tick += new EventHandler(AllElementsDelay_Tick);
        }

        protected void LoadComplete()
        {
            LoadCompleted();
        }

        /// <summary>
        /// Marker pass: Activate steps only wait ActivationDelay, since activation happened in the
        /// first pass, while Animate steps draw a marker and then wait AnimationDelay.
        /// </summary>
        void SequencerTimer_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now < nextTime || curSequence == null)
                return;

            if (!viewHasLoaded)
                return;

            // Past the last step the timer stops and the sequence is flagged complete; curSequence
            // stays set, so SequenceCleanup can still deactivate its items.
            if (commandIndex >= curSequence.Items.Count)
            {
                sequencerTimer.Stop();
                commandIndex = 0;
                curSequence.SequenceComplete = true;
                return;
            }

            TransitionSequenceItem cmd = curSequence.Items[commandIndex];
            commandIndex++;

            FrameworkElement ele = GetStepElement(cmd);

            int delay = 0;
            switch (cmd.CommandType)
            {
                case TransitionCommandType.Activate:
                    delay = ConfigManager.MetaData.ActivationDelay;
                    break;
                case TransitionCommandType.Animate:
                    delay = ConfigManager.MetaData.AnimationDelay;
                    AnimateElement(ele);
                    break;
            }

            // A step Delay of 0 uses the default wait for its type, a positive one overrides it,
            // and a negative one leaves nextTime unchanged and already past, so the next step runs
            // on the next tick; with Delay 0 and AnimationDelay 500, an Animate step holds the
            // next step for 500 ms.
            if(cmd.Delay == 0)
                nextTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, delay);
            else if (cmd.Delay > 0)
                nextTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, cmd.Delay);
        }

        FrameworkElement GetStepElement(TransitionSequenceItem cmd)
        {
            FrameworkElement ele;
            // The name is cut at its first "_Dialog" and the rest looked up as a ribbon tab group
            // whose imgDialog becomes the step's element, so "Group1_Dialog" resolves to Group1's
            // imgDialog.
            if (cmd.Name.Contains("_Dialog"))
            {
                string name = cmd.Name.Remove(cmd.Name.IndexOf("_Dialog"));
                RibbonTabGroup rtg = GetElement(name) as RibbonTabGroup;
                ele = rtg.imgDialog;
            }
            else
            {
                ele = GetElement(cmd.Name);
            }
            return ele;
        }

        /// <summary>
        /// Fires once, since it unhooks itself, when a view moved by ActivateView has loaded in its
        /// new parent; it marks that view loaded and lets the timers resume.
        /// </summary>
        void NewView_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            fe.Loaded -= NewView_Loaded;

            TransitionViewMetaData md = GetViewMetadata(fe);
            md.IsLoaded = true;
            viewHasLoaded = true;
        }

        public void LoadXML(Stream stream)
        {
            string xml = "";
            using (StreamReader reader = new StreamReader(stream))
            {
                xml = reader.ReadToEnd();
            }

            // Replaces all sequences, including any that GetSequence created.
            Sequences = Utility.DeserializeFromString(xml, Sequences.GetType()) as List<TransitionSequence>;
        }

        /// <summary>
        /// Captures ele into image at its current ActualWidth and ActualHeight, truncated to whole
        /// pixels, with the element made fully opaque for the capture and its own opacity restored
        /// afterwards.
        /// </summary>
        public void RenderElement(FrameworkElement ele, Image image, bool forceMeasure)
        {
            double opacity = ele.Opacity;

            lock (this)
            {
                // go opaque ======
                ele.Opacity = 1;

                // make sure we have proper dimensions to render
                if (forceMeasure)
                {
                    // Measure and Arrange reuse the size the element already has, so layout is
                    // refreshed without resizing it.
                    ele.Measure(new Size(ele.ActualWidth, ele.ActualHeight));
                    ele.Arrange(new Rect(0, 0, ele.ActualWidth, ele.ActualHeight));
                }

                // capture
                WriteableBitmap bmp = new WriteableBitmap((int)ele.ActualWidth, (int)ele.ActualHeight);
                // An identity translation renders the element at the bitmap's origin.
                bmp.Render(ele, new TranslateTransform());

                image.Height = ele.ActualHeight;
                image.Width = ele.ActualWidth;

                // Invalidate makes the bitmap show the rendered pixels before it becomes the image
                // source.
                bmp.Invalidate();
                image.Source = bmp;


                // re-apply original opacity ===============
                ele.Opacity = opacity;
            }
        }

        /// <summary>
        /// Writes the given text as UTF-16 to a file the user picks; a cancelled dialog writes
        /// nothing.
        /// </summary>
        public void SaveXML(string xml)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML Files | *.xml";
            sfd.DefaultExt = "xml";
            bool? result = sfd.ShowDialog();
            if (result.GetValueOrDefault() && result.HasValue)
            {
                Stream stream = sfd.OpenFile();
                StreamWriter wr = new StreamWriter(stream, Encoding.Unicode);
                wr.Write(xml);
                wr.Flush();
                wr.Close();
            }
        }

        /// <summary>
        /// Empty hook for subclasses; nothing in this class calls it.
        /// </summary>
        public virtual void InitializeViews()
        { }

        /// <summary>
        /// Puts the overlay above the views at z-index 10 and keeps it out of hit testing so
        /// markers never block clicks; the presenter's Content must be a Canvas.
        /// </summary>
        void TransitionPresenterBase_Loaded(object sender, RoutedEventArgs e)
        {
            AdornLayer.HorizontalAlignment = HorizontalAlignment.Stretch;
            AdornLayer.VerticalAlignment = VerticalAlignment.Stretch;
            AdornLayer.IsHitTestVisible = false;
            Canvas.SetZIndex(AdornLayer, 10);
            (this.Content as Canvas).Children.Add(AdornLayer);
        }

        /// <summary>
        /// Places every view at its Location, activates default views and makes the rest
        /// transparent and unclickable; each primary default view activated closes any primary view
        /// activated before it.
        /// </summary>
        public void LoadDefaultView()
        {
            foreach (TransitionViewMetaData tvmd in Views)
            {
                UIElement ele = tvmd.GetControl() as UIElement;
                Canvas.SetLeft(ele, tvmd.Location.X);
                Canvas.SetTop(ele, tvmd.Location.Y);
                if (tvmd.IsDefaultView)
                {
                    ActivateView(ele as FrameworkElement);
                }
                else
                {
                    ele.Opacity = 0;
                    ele.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>
        /// Finds a sequence by MenuItemName, or creates an empty one and stores it, so a later call
        /// with the same name returns that same object.
        /// </summary>
        public TransitionSequence GetSequence(string name)
        {
            foreach (TransitionSequence ts in Sequences)
            {
                if (ts.MenuItemName == name)
                    return ts;
            }

            TransitionSequence tss = new TransitionSequence();
            tss.MenuItemName = name;
            Sequences.Add(tss);
            return tss;
        }

        /// <summary>
        /// Searches views in list order: a view whose own Name matches is returned, otherwise the
        /// view is asked for an item of that name, and the first hit wins.
        /// </summary>
        public FrameworkElement GetElement(string name)
        {
            foreach (TransitionViewMetaData tvmd in Views)
            {
                FrameworkElement ele = tvmd.GetControl() as FrameworkElement;
                if (ele.Name == name)
                    return ele;
                else
                {
                    ITransitionView itv = tvmd.GetControl() as ITransitionView;
                    ele = itv.GetItem(name) as FrameworkElement;
                    if (ele != null)
                    {
                        return ele;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetElement, but returns the view that owns the match, or the view itself
        /// when its own name matches.
        /// </summary>
        public DependencyObject GetElementView(string name)
        {
            foreach (TransitionViewMetaData tvmd in Views)
            {
                FrameworkElement ele = tvmd.GetControl() as FrameworkElement;
                if (ele.Name == name)
                    return tvmd.GetControl();
                else
                {
                    ITransitionView itv = tvmd.GetControl() as ITransitionView;
                    FrameworkElement ee = itv.GetItem(name) as FrameworkElement;
                    if (ee != null)
                    {
                        return tvmd.GetControl();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts only the activation pass, which starts the marker pass when it finishes;
        /// commandIndex is not reset here, so the run begins wherever the last finished pass or
        /// SequenceCleanup left it, which is 0.
        /// </summary>
        public void RunSequence(TransitionSequence theSequence)
        {
            curSequence = theSequence;
            AllElementsDelay.Start();
        }

        void AllElementsDelay_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now < nextTime2 || curSequence == null)
                return;
            if (!viewHasLoaded)
                return;
            // At the end of the activation pass the index returns to 0, earlier markers are
            // cleared and the marker pass begins from the first step.
            if (commandIndex >= curSequence.Items.Count)
            {
                AllElementsDelay.Stop();
                commandIndex = 0;
                ClearAnimations();
                sequencerTimer.Start();
                return;
            }
            TransitionSequenceItem cmd = curSequence.Items[commandIndex];
            commandIndex++;
            FrameworkElement ele = GetElement(cmd.Name);
            int delay = 0;
            switch (cmd.CommandType)
            {
                case TransitionCommandType.Activate:
                    // ActivateElement may step commandIndex back, so this step runs again after
                    // the 200 ms wait once its view is open.
                    ActivateElement(ele);
                    delay = 200;
                    break;
                case TransitionCommandType.Animate:

                    // Animate steps only wait in this pass; their markers are drawn in the marker
                    // pass.
                    delay = 200;
                    break;
            }
            if (cmd.Delay == 0)
                nextTime2 = DateTime.Now + new TimeSpan(0, 0, 0, 0, delay);
            else if (cmd.Delay > 0)
                nextTime2 = DateTime.Now + new TimeSpan(0, 0, 0, 0, cmd.Delay);
        }

        /// <summary>
        /// Stops the marker pass, resets the index, deactivates each Activate step's element
        /// through its owning view and drops the sequence, which makes both timers' ticks return
        /// early.
        /// </summary>
        public void SequenceCleanup()
        {
            if (curSequence == null)
                return;

            commandIndex = 0;
            sequencerTimer.Stop();

            foreach (TransitionSequenceItem itemCmd in curSequence.Items)
            {
                if (itemCmd.CommandType == TransitionCommandType.Activate)
                {
                    ITransitionViewPassive itv = GetElementView(itemCmd.Name) as ITransitionViewPassive; 
                    itv.Deactivate(itemCmd.Name);
                }
            }
            curSequence = null;
        }

        /// <summary>
        /// Views are activated directly. For an inner element whose view is inactive, the view is
        /// activated and commandIndex stepped back so the step repeats: running step 2 leaves the
        /// index at 3, it drops to 2, and the next run of that step activates the element in the
        /// now active view.
        /// </summary>
        public void ActivateElement(FrameworkElement ele)
        {
            if (ele == null)
                return;

            if (ele is ITransitionView)
            {
                ActivateView(ele);
                return;
            }

            ITransitionViewPassive itp = GetElementView(ele.Name) as ITransitionViewPassive;
            TransitionViewMetaData tvmd = GetViewMetadata(itp as FrameworkElement);

            if (!tvmd.IsActive)
            {
                if (commandIndex >= 0)
                    commandIndex--;
                ActivateView(itp as FrameworkElement);
            }
            else
                itp.Activate(ele.Name);
        }

        /// <summary>
        /// Fades out every active child window and marks it inactive; primary views are left as
        /// they are.
        /// </summary>
        public void HideAllChildWindows()
        {
            foreach (TransitionViewMetaData tvmd in Views)
            {
                if (tvmd.IsChildWindow && tvmd.IsActive)
                {
                    ITransitionView itv = tvmd.GetControl() as ITransitionView;
                    itv.AnimateOut();
                    tvmd.IsActive = false;
                }
            }
        }

        /// <summary>
        /// Returns the first active primary view in list order, or null.
        /// </summary>
        public ITransitionView GetActiveParent()
        {
            foreach (TransitionViewMetaData tvmd in Views)
            {
                if (tvmd.IsActive && tvmd.IsChildWindow == false)
                {
                    ITransitionView itv = tvmd.GetControl() as ITransitionView;
                    return itv;
                }
            }
            return null;
        }

        /// <summary>
        /// An already active view changes nothing except reopening the timer gate.
        /// </summary>
        public void ActivateView(FrameworkElement ele)
        {
            TransitionViewMetaData tvmd = GetViewMetadata(ele);
            if (tvmd.IsActive)
            {
                viewHasLoaded = true;
                return;
            }

            ITransitionView itv = ele as ITransitionView;
            itv.AnimateIn();

            if (!tvmd.IsChildWindow)
            { // new view is a primary window, gracefully close all others
                foreach (TransitionViewMetaData item in Views)
                {
                    ITransitionView other = item.GetControl() as ITransitionView;
                    if (item.IsActive && item != tvmd)
                    {
                        item.IsActive = false;
                        other.AnimateOut();
                    }
                }
            }
            else
            {
                // new view is a child window, if it belongs to a group then close only the other child windows in that group
                foreach (TransitionViewMetaData item in Views)
                {
                    ITransitionView other = item.GetControl() as ITransitionView;
                    // GroupID 0 means no group, so such a child window leaves all other windows
                    // open.
                    if (item.IsActive && tvmd.GroupID == item.GroupID && tvmd.GroupID != 0 && item != tvmd)
                    {
                        item.IsActive = false;
                        other.AnimateOut();
                    }
                }
            }
            

            // For a primary view the loop above has deactivated every other view, so par is null
            // and only child windows are moved into the active primary view.
            ITransitionView par = GetActiveParent();
            ele.Visibility = Visibility.Visible;
            ele.IsHitTestVisible = true;

            if (par != null)
            {
                // The timers wait until the moved view has loaded in its new place.
                viewHasLoaded = false;
                // The Loaded handler is attached before the view is removed and re-added, so its
                // load in the new parent reopens the gate.
                ele.Loaded += new RoutedEventHandler(NewView_Loaded);
                (ele.Parent as Panel).Children.Remove(ele);
                par.AddChildWindow(ele, tvmd.Location);
            }

            UIElement uele = tvmd.GetControl() as UIElement;
            tvmd.IsActive = true;
            // Forces full opacity if it is still 0, as LoadDefaultView or a finished fade-out
            // leaves it.
            if (uele.Opacity == 0)
                uele.Opacity = 1;
        }

        /// <summary>
        /// Matches by reference against the control stored in each view's metadata; elements that
        /// are not registered views give null.
        /// </summary>
        public TransitionViewMetaData GetViewMetadata(FrameworkElement ele)
        {
            foreach (TransitionViewMetaData tvmd in Views)
            {
                if (tvmd.GetControl() == ele)
                {
                    return tvmd;
                }
            }
            return null;
        }

        /// <summary>
        /// TransformToVisual maps presenter coordinates into the element's, so the presenter origin
        /// lands at minus the element's offset and Math.Abs recovers it: an element at (120, 40)
        /// gives (-120, -40) and a marker at (120, 40), at least 15 by 15 in size.
        /// </summary>
        public void AnimateElement(UIElement ele)
        {
            if (ele == null)
                return;

            AdornLayer.Visibility = Visibility.Visible;
            GeneralTransform xform = base.TransformToVisual(ele);
            Point p = xform.Transform(new Point());
            Size s = ele.RenderSize;

            AnimationRect actAnimRect = new AnimationRect();
            actAnimRect.LayoutRoot.Height = Math.Max(15, s.Height);
            actAnimRect.LayoutRoot.Width = Math.Max(15, s.Width);

            AdornLayer.Children.Add(actAnimRect);
            Canvas.SetLeft(actAnimRect, Math.Abs(p.X));
            Canvas.SetTop(actAnimRect, Math.Abs(p.Y));
            actAnimRect.StartAnimation();
            Animations.Add(actAnimRect);
        }

        public void showAllElements()
        {
            if (curSequence == null)
                return;

            // Every Animate step gets its marker at once.
            foreach (TransitionSequenceItem cmd in curSequence.Items)
            {
                if (cmd.CommandType == TransitionCommandType.Animate)
                    AnimateElement(GetStepElement(cmd));
            }
        }

        /// <summary>
        /// Stops each marker's storyboard before removing it, then empties the list and hides the
        /// overlay.
        /// </summary>
        public void ClearAnimations()
        {
            AdornLayer.Visibility = Visibility.Collapsed;
            foreach (AnimationRect ar in Animations)
            {
                ar.AnimateSB.Stop();
                AdornLayer.Children.Remove(ar);
            }
            Animations.Clear();
        }
    }
}
