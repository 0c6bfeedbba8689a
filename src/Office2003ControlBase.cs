/*
 * Hosts a view whose named child elements are described by a list of item metadata, binds each
 * element it finds to a transition wrapper, and raises clicks and tool-tip hovers from those
 * wrappers and from registered toolbars through its own Click, MouseOver and MouseOff events. The
 * item list starts with two entries from the constructor and is replaced wholesale by LoadXML.
 * ApplyMetaData, run directly or through Localize, must follow a load before GetItem, Activate and
 * Deactivate can find anything, since they read only what it stored. AnimateIn and AnimateOut fade
 * the whole control over 0.777 seconds and switch its hit testing, and AddChildWindow places
 * another element on its canvas content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TransitionCommon
{
    public class Office2003ControlBase : UserControl, ITransitionView, ITransitionViewInteractive, ITransitionViewPassive
    {
        /// <summary>
        /// Seeds two items with empty text and icon names, so ApplyMetaData binds them without
        /// changing their text or image; LoadXML discards these entries.
        /// </summary>
        public Office2003ControlBase()
        {
            ItemList.Add(new InteractiveItemMetaData("TablesDatasheetView", "Datasheet View", "", "", 0));
            ItemList.Add(new InteractiveItemMetaData("TablesDesignView", "Design View", "", "", 0));
        }

        /// <summary>
        /// Metadata for each named child; after ApplyMetaData each entry holds the element found
        /// under its name and, when one could be built, its transition wrapper.
        /// </summary>
        private List<InteractiveItemMetaData> ItemList = new List<InteractiveItemMetaData>();
        /// <summary>
        /// Toolbars whose events are forwarded; RemoveToolBarClickHandling acts only on bars found
        /// here.
        /// </summary>
        private List<Office2003ToolbarBase> toolbars = new List<Office2003ToolbarBase>();

        /// <summary>
        /// Looks the name up among this control's children; subclasses can override it to search
        /// elsewhere, and ApplyMetaData binds whatever this returns.
        /// </summary>
        public virtual DependencyObject FindItem(string findName)
        {
            return Utility.GetChildByName(this, findName);
        }

        /// <summary>
        /// Localizing re-runs ApplyMetaData, which re-applies each item's Text and IconName to its
        /// wrapper.
        /// </summary>
        public virtual void Localize(string lang)
        {
            ApplyMetaData();
        }

        public void ApplyMetaData()
        {
            foreach (InteractiveItemMetaData meta in ItemList)
            {
                // A null result is stored too, so GetItem then returns null for that name.
                DependencyObject ele = FindItem(meta.Name);
                meta.SetControl(ele);
                if (ele != null)
                {
                    FrameworkElement fe = ele as FrameworkElement;
                    // The wrapper bound on an earlier call stops forwarding, so each click is
                    // raised once however often this runs.
                    InteractiveItemMetaData old = fe.Tag as InteractiveItemMetaData;
                    if (old != null && old.GetTransObj() != null)
                        old.GetTransObj().Click -= new ClickEventHandler(Office2003ControlBase_Click);
                    // The element's Tag points at its current metadata so a later pass can find
                    // and unhook the wrapper bound now.
                    fe.Tag = meta;
                    // CreateObject may return null for elements it does not wrap; the item then
                    // keeps its control but gets no text, image or click forwarding.
                    ITransitionObject obj = TransitionObjectBase.CreateObject(ele);
                    meta.SetTransObj(obj);
                    if (obj != null)
                    {
                        // An empty Text or IconName leaves the element's current text or image as
                        // it is.
                        if (meta.Text != "")
                            meta.GetTransObj().SetText(meta.Text);
                        if (meta.IconName != "")
                            meta.GetTransObj().SetImage(meta.IconName);
                        obj.Click += new ClickEventHandler(Office2003ControlBase_Click);
                    }
                }
            }
        }

        /// <summary>
        /// Wrapper clicks take the same path as toolbar clicks, through Clicked.
        /// </summary>
        private void Office2003ControlBase_Click(string senderName, string pathText)
        {
            Clicked(senderName, pathText);
        }

        public void LoadXML(Stream xmlStream)
        {
            string xml = "";
            using (StreamReader reader = new StreamReader(xmlStream))
            {
                xml = reader.ReadToEnd();
            }

            // Replaces the whole list, including the constructor's two entries; nothing is bound
            // until ApplyMetaData runs again.
            ItemList = Utility.DeserializeFromString(xml, ItemList.GetType()) as List<InteractiveItemMetaData>;
        }

        public void RemoveToolBarClickHandling(Office2003ToolbarBase bar)
        {
            if (toolbars.IndexOf(bar) != -1)
            {
                bar.Click -= new ClickEventHandler(bar_Click);
                bar.MouseOver -= new ToolTipHandler(bar_MouseOver);
                bar.MouseOff -= new ToolTipHandler(bar_MouseOff);
                // Also drops the handlers the toolbar attached to its own menu items before the
                // bar leaves the list.
                bar.CleanupMenuItemEventHandlers();
                toolbars.Remove(bar);
            }
        }

        /// <summary>
        /// Pair each call with RemoveToolBarClickHandling; until then the bar's Click, MouseOver
        /// and MouseOff reach this control's events of the same names.
        /// </summary>
        public void AddToolBarClickHandling(Office2003ToolbarBase bar)
        {
            toolbars.Add(bar);
            bar.Click += new ClickEventHandler(bar_Click);
            bar.MouseOver += new ToolTipHandler(bar_MouseOver);
            bar.MouseOff += new ToolTipHandler(bar_MouseOff);
        }

        private void bar_Click(string senderName, string pathText)
        {
            Clicked(senderName, pathText);
        }

        private void bar_MouseOver(string toolTip)
        {
            MouseEntered(toolTip);
        }

        private void bar_MouseOff(string toolTip)
        {
            MouseLeft(toolTip);
        }

        /// <summary>
        /// Returns the control stored for the first entry of that name that has one; names never
        /// bound, or whose control is not a UIElement, give null.
        /// </summary>
        public virtual UIElement GetItem(string theItemName)
        {
            foreach (InteractiveItemMetaData meta in ItemList)
            {
                if (meta.Name == theItemName)
                {
                    if (meta.GetControl() != null)
                        return meta.GetControl() as UIElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Names without a wrapper are ignored, so calling this or Deactivate before ApplyMetaData
        /// does nothing.
        /// </summary>
        public void Activate(string itemName)
        {
            ITransitionObject obj = GetTransObj(itemName);
            if (obj != null)
                obj.Activate();
        }

        public void Deactivate(string itemName)
        {
            ITransitionObject obj = GetTransObj(itemName);
            if (obj != null)
                obj.Deactivate();
        }

        private ITransitionObject GetTransObj(string itemName)
        {
            // Only items that ApplyMetaData bound to a wrapper have one; other names give null.
            foreach (InteractiveItemMetaData meta in ItemList)
            {
                if (meta.Name == itemName && meta.GetTransObj() != null)
                    return meta.GetTransObj();
            }
            return null;
        }

        public event ClickEventHandler Click;
        void Clicked(string senderName, string pathText)
        {
            // Clicks with a null or empty sender name are dropped and never reach subscribers.
            if (Click != null && !String.IsNullOrEmpty(senderName))
            {
                Click(senderName, pathText);
            }
        }

        public event ToolTipHandler MouseOver;
        public event ToolTipHandler MouseOff;

        private void MouseEntered(string toolTip)
        {
            if (MouseOver != null)
            {
                MouseOver(toolTip);
            }
        }

        private void MouseLeft(string toolTip)
        {
            if (MouseOff != null)
            {
                MouseOff(toolTip);
            }
        }

        public void AnimateIn()
        {
            this.IsHitTestVisible = true;
            // An already opaque view is only made hit-testable; otherwise the fade starts at 0, so
            // a partly visible view first drops to transparent.
            if (this.Opacity == 1.0)
                return;
            GetAnimateInSB().Begin();
        }

        /// <summary>
        /// Builds a new storyboard on each call whose two key frames take this control's Opacity
        /// from 0 at 0 s to 1 at 0.777 s, with no completion handler.
        /// </summary>
        public Storyboard GetAnimateInSB()
        {
            Storyboard sb = new Storyboard();
            sb.BeginTime = new TimeSpan(0);

            DoubleAnimationUsingKeyFrames dafIn = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame dkfIn1 = new EasingDoubleKeyFrame();
            dkfIn1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0));
            dkfIn1.Value = 0.0;
            EasingDoubleKeyFrame dkfIn3 = new EasingDoubleKeyFrame();
            dkfIn3.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.777));
            dkfIn3.Value = 1.0;
            dafIn.KeyFrames.Add(dkfIn1);
            dafIn.KeyFrames.Add(dkfIn3);
            sb.Children.Add(dafIn);

            Storyboard.SetTarget(dafIn, this);
            Storyboard.SetTargetProperty(dafIn, new PropertyPath("(UIElement.Opacity)"));

            return sb;
        }

        public void AnimateOut()
        {
            IsHitTestVisible = false;
            // A view that is already fully faded is not faded again, which would flash it from 1
            // to 0; one that is partly faded, as during a fade-in, is faded out.
            if (this.Opacity == 0.0)
                return;
            GetAnimateOutSB().Begin();
        }

        /// <summary>
        /// Mirror of the fade-in, 1 to 0 over 0.777 s, plus a Completed handler; each call returns
        /// a new storyboard carrying its own handler.
        /// </summary>
        public Storyboard GetAnimateOutSB()
        {
            Storyboard sb = new Storyboard();
            sb.BeginTime = new TimeSpan(0);

            DoubleAnimationUsingKeyFrames dafOut = new DoubleAnimationUsingKeyFrames();
            EasingDoubleKeyFrame dkfOut1 = new EasingDoubleKeyFrame();
            dkfOut1.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.0));
            dkfOut1.Value = 1.0;
            EasingDoubleKeyFrame dkfOut3 = new EasingDoubleKeyFrame();
            dkfOut3.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.777));
            dkfOut3.Value = 0.0;
            dafOut.KeyFrames.Add(dkfOut1);
            dafOut.KeyFrames.Add(dkfOut3);
            sb.Children.Add(dafOut);

            Storyboard.SetTarget(dafOut, this);
            Storyboard.SetTargetProperty(dafOut, new PropertyPath("(UIElement.Opacity)"));

            sb.Completed += new EventHandler(AnimateOut_Completed);

            return sb;
        }

        /// <summary>
        /// Unhooks itself so each storyboard triggers it once, then sets Opacity to 0 directly so
        /// the control stays transparent after the fade has ended.
        /// </summary>
        void AnimateOut_Completed(object sender, EventArgs e)
        {
            Storyboard sb = sender as Storyboard;
            sb.Completed -= new EventHandler(AnimateOut_Completed);
            this.Opacity = 0;
        }

        /// <summary>
        /// Only Canvas content accepts the child, placed with its top-left corner at point in
        /// canvas coordinates; any other content leaves the element unattached.
        /// </summary>
        public virtual void AddChildWindow(FrameworkElement ele, Point point)
        {
            if (this.Content is Canvas)
            {
                Canvas owner = this.Content as Canvas;
                owner.Children.Add(ele);
                Canvas.SetLeft(ele, point.X);
                Canvas.SetTop(ele, point.Y);
            }
        }
    }
}
