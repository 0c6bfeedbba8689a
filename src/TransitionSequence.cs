using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace TransitionCommon {
    /// <summary>
    /// A scripted sequence, found by the name of the menu item that starts it; its steps run in
    /// order.
    /// </summary>
    public class TransitionSequence {
        public TransitionSequence() {
            Items = new ObservableCollection<TransitionSequenceItem>();
        }

        public String MenuItemName { get; set; }
        public String MenuItemText { get; set; }
        public ObservableCollection<TransitionSequenceItem> Items { get; set; }
        /// <summary>
        /// Set by the presenter when the second pass ends; not written to XML.
        /// </summary>
        [XmlIgnore]
        public bool SequenceComplete { get; set; }
    }

    /// <summary>
    /// One step: the element's name, the command, and a Delay in ms (0 uses the configured
    /// default).
    /// </summary>
    public class TransitionSequenceItem {
        public String Name { get; set; }
        public int Delay { get; set; }
        public TransitionCommandType CommandType { get; set; }
    }
}
