/*
 * Drives the sequence editor through its own text boxes, combo box and buttons, and reads the
 * outcome back from the TransitionSequence it is bound to. Each test gets a fresh editor whose
 * DataContext is the shared sequence field. Add fills the inputs and clicks Add. Click selects a
 * step by name in the list, then clicks a button. Steps renders the step names in order for
 * comparison.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace TransitionCommon.Tests
{
    public class ItemPropertiesTests
    {
        readonly ItemProperties editor;
        readonly TransitionSequence sequence = new TransitionSequence { MenuItemName = "Open" };
        readonly ListBox list;

        public ItemPropertiesTests()
        {
            new Application();
            editor = new ItemProperties();
            // Setting the DataContext is what binds the list and the name text block to this
            // sequence, so it must precede the FindName lookups and assertions.
            editor.DataContext = sequence;
            list = (ListBox)editor.FindName("SequencesList");
        }

        /// <summary>
        /// The action index is a combo box position: as checked below, 0 gives Activate and 1 gives
        /// Animate.
        /// </summary>
        void Add(string name, string delay, int action)
        {
            editor.TextBoxItemName.Text = name;
            ((TextBox)editor.FindName("TextBoxDelay")).Text = delay;
            ((ComboBox)editor.FindName("ActionComboBox")).SelectedIndex = action;
            // Host.MouseLeftButtonUp raises the button's mouse-up, which is where the editor reads
            // the inputs and appends a step.
            Host.MouseLeftButtonUp(editor.ButtonSequenceAdd);
        }

        string Steps() { return string.Join(" ", sequence.Items.Select(i => i.Name)); }

        void Click(Button button, string selected)
        {
            // A name that matches no step, including null, selects nothing, so the click acts on
            // an empty selection.
            list.SelectedItem = sequence.Items.FirstOrDefault(i => i.Name == selected);
            Host.MouseLeftButtonUp(button);
        }

        [Fact]
        public void DataContext_ShowsTheSequence_AndAdd_AppendsSteps_IgnoringABadDelay()
        {
            Assert.Same(sequence.Items, list.ItemsSource);
            Assert.Equal("Open", ((TextBlock)editor.FindName("ItemNameTextBlock")).Text);
            // The breadcrumb is empty because only MenuItemName is set on this sequence.
            Assert.Equal("", editor.ItemBreadCrumbText.Text);

            Add("A", "250", 0);
            Add("B", "abc", 1);

            Assert.Equal("A,250,Activate B,0,Animate", string.Join(" ", sequence.Items.Select(i => i.Name + "," + i.Delay + "," + i.CommandType)));
            // Swapping the DataContext refreshes the breadcrumb from the new sequence's
            // MenuItemText.
            editor.DataContext = new TransitionSequence { MenuItemText = "File > Open" };
            Assert.Equal("File > Open", editor.ItemBreadCrumbText.Text);
        }

        [Fact]
        public void DeleteUpDown_MoveTheSelectedStep_AndLeaveTheEndsInPlace()
        {
            foreach (string name in new[] { "A", "B", "C" })
                Add(name, "", 0);

            // Up on the first step and Down on the last are no-ops; the order stays A B C.
            Click(editor.ButtonSequenceUp, "A");
            Click(editor.ButtonSequenceDown, "C");
            Assert.Equal("A B C", Steps());
            Click(editor.ButtonSequenceUp, "C");
            Assert.Equal("A C B", Steps());
            // The selection follows the moved step: C is now at index 1.
            Assert.Equal(1, list.SelectedIndex);
            Click(editor.ButtonSequenceDown, "A");
            Assert.Equal("C A B", Steps());
            Click(editor.ButtonSequenceDelete, "A");
            // Deleting with nothing selected removes nothing, leaving C B.
            Click(editor.ButtonSequenceDelete, null);
            Assert.Equal("C B", Steps());
        }
    }
}
