using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TransitionCommon {
    public partial class ItemProperties : UserControl {
        public ItemProperties() {
            InitializeComponent();
            this.ButtonSequenceAdd.Click += new RoutedEventHandler(ButtonSequenceAdd_Click);
            this.ButtonSequenceDelete.Click += new RoutedEventHandler(ButtonSequenceDelete_Click);
            this.ButtonSequenceDown.Click += new RoutedEventHandler(ButtonSequenceDown_Click);
            this.ButtonSequenceUp.Click += new RoutedEventHandler(ButtonSequenceUp_Click);

            this.ActionComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Moves the selected step one place earlier; the first step stays put. DataContext must
        /// already hold a TransitionSequence.
        /// </summary>
        void ButtonSequenceUp_Click(object sender, RoutedEventArgs e) {
            // get current datacontext
            TransitionSequence s = this.DataContext as TransitionSequence;

            // selected item in list
            TransitionSequenceItem i = this.SequencesList.SelectedItem as TransitionSequenceItem;

            // if selected item is set
            if (i != null) {
                // get current index
                int index = s.Items.IndexOf(i);

                // if index is not 0, remove and insert at (index-1)
                if (index > 0) {
                    // Remove then Insert at index-1 is correct because removal only shifts items
                    // after the old position.
                    s.Items.Remove(i);
                    s.Items.Insert(index - 1, i);

                    // reset selected item in list to the new location
                    this.SequencesList.SelectedItem = i;
                }
            }
        }

        void ButtonSequenceDown_Click(object sender, RoutedEventArgs e) {
            // get current datacontext
            TransitionSequence s = this.DataContext as TransitionSequence;

            // get current selecteditem
            TransitionSequenceItem i = this.SequencesList.SelectedItem as TransitionSequenceItem;

            // if item was set
            if (i != null) {
                // get current index
                int index = s.Items.IndexOf(i);

                // if the item is not the last, remove and insert at (index+1)
                if (index < s.Items.Count - 1) {
                    // Insert at index+1 after removal lands the item one past its old neighbour,
                    // e.g. index 2 of 5 ends at 3.
                    s.Items.Remove(i);
                    s.Items.Insert(index + 1, i);

                    // set selected item to new location
                    this.SequencesList.SelectedItem = i;
                }
            }
        }

        void ButtonSequenceDelete_Click(object sender, RoutedEventArgs e) {
            // get current datacontext
            TransitionSequence s = this.DataContext as TransitionSequence;

            // get current item
            TransitionSequenceItem i = this.SequencesList.SelectedItem as TransitionSequenceItem;

            // if item is selected
            if (i != null) { s.Items.Remove(i); }
        }

        /// <summary>
        /// Builds a step from the name, delay and action fields and appends it at the end of the
        /// current sequence.
        /// </summary>
        void ButtonSequenceAdd_Click(object sender, RoutedEventArgs e) {
            // create new TransitionSequenceItem
            TransitionSequenceItem ts = new TransitionSequenceItem();
            ts.Name = this.TextBoxItemName.Text;

            // error check on delay
            try {
                // A blank or non-numeric delay leaves Delay at its default instead of blocking the
                // add.
                if (this.TextBoxDelay.Text != "") {
                    ts.Delay = int.Parse(this.TextBoxDelay.Text);
                }
            } catch (Exception) { /* do nothing! */ }

            // Relies on the combo box items being ComboBoxItems with exactly these string
            // contents; the constructor selects index 0 so SelectedItem is never null here.
            switch ((this.ActionComboBox.SelectedItem as ComboBoxItem).Content as string) {
                case "Activate":
                    ts.CommandType = TransitionCommandType.Activate;
                    break;
                case "Animate":
                    ts.CommandType = TransitionCommandType.Animate;
                    break;
            }

            // add the item to the current sequence
            TransitionSequence s = this.DataContext as TransitionSequence;
            s.Items.Add(ts);
        }

        /// <summary>
        /// Hides the base property so assigning a sequence also rebinds the list and header texts;
        /// setting it through a base-typed reference skips this.
        /// </summary>
        public new object DataContext {
            get { return base.DataContext; }
            set {
                base.DataContext = value;
                // A value that is not a TransitionSequence, including null, makes the lines below
                // throw.
                TransitionSequence s = value as TransitionSequence;

                this.SequencesList.ItemsSource = s.Items;
                this.ItemNameTextBlock.Text = s.MenuItemName;
                
                // A null breadcrumb text is shown as empty so the box never keeps the previous
                // item's text.
                if (s.MenuItemText != null) {
                    this.ItemBreadCrumbText.Text = s.MenuItemText;
                } else {
                    this.ItemBreadCrumbText.Text = "";
                }
            }
        }
    }
}
