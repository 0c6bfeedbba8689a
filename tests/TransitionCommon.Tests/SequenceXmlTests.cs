/*
 * Covers the presenter's sequence store. LoadXML replaces the sequences with those read from XML,
 * GetSequence finds a sequence by menu item name or creates and keeps an empty one, and SaveXML
 * writes XML to the file named by Host.SaveFileName. Steps renders each step as name, delay and
 * command type for comparison.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Xunit;

namespace TransitionCommon.Tests
{
    public class SequenceXmlTests
    {
        /// <summary>
        /// The second step leaves Delay at its default, so the round trip also covers an unset
        /// delay.
        /// </summary>
        static List<TransitionSequence> Sample()
        {
            TransitionSequence s = new TransitionSequence { MenuItemName = "Open", MenuItemText = "File > Open" };
            s.Items.Add(new TransitionSequenceItem { Name = "FileMenu", Delay = 250, CommandType = TransitionCommandType.Activate });
            s.Items.Add(new TransitionSequenceItem { Name = "OpenItem", CommandType = TransitionCommandType.Animate });
            return new List<TransitionSequence> { s };
        }

        static string Steps(TransitionSequence s) { return string.Join(";", s.Items.Select(i => i.Name + "," + i.Delay + "," + i.CommandType)); }

        [Fact]
        public void LoadXML_ReadsWhatUtilityWrote_AndGetSequenceFindsIt()
        {
            TransitionPresenterBase presenter = new TransitionPresenterBase();
            // A sequence created before loading must be gone afterwards: the Single check below
            // shows that LoadXML replaces the list rather than appending to it.
            presenter.GetSequence("Created");

            presenter.LoadXML(Scene.Stream(Utility.SerializeToString(Sample())));

            TransitionSequence s = Assert.Single(presenter.Sequences);
            Assert.Same(s, presenter.GetSequence("Open"));
            Assert.Equal("File > Open", s.MenuItemText);
            // Sample is rebuilt for comparison, since a loaded sequence is a new instance and only
            // its rendered steps can match.
            Assert.Equal(Steps(Sample()[0]), Steps(s));
        }

        [Fact]
        public void GetSequence_UnknownName_CreatesAndKeepsAnEmptySequence()
        {
            TransitionPresenterBase presenter = new TransitionPresenterBase();

            TransitionSequence s = presenter.GetSequence("New");

            Assert.Empty(s.Items);
            // The second lookup returns the same instance, and the list holds it once, so no
            // duplicate is created.
            Assert.Same(s, presenter.GetSequence("New"));
            Assert.Single(presenter.Sequences);
        }

        [Fact]
        public void SaveXML_WritesUtf16ThatLoadXMLReads_AndWritesNothingWhenCancelled()
        {
            // A random name in the temp folder keeps the file from clashing with an existing one.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            TransitionPresenterBase presenter = new TransitionPresenterBase();
            string xml = Utility.SerializeToString(Sample());
            try
            {
                // A null save name makes SaveXML write nothing, as happens when the save is
                // cancelled.
                Host.SaveFileName = null;
                presenter.SaveXML(xml);
                Assert.False(File.Exists(file));

                Host.SaveFileName = file;
                presenter.SaveXML(xml);
                // The file is read as UTF-16 (Encoding.Unicode), and a leading U+FEFF byte order
                // mark is trimmed before comparing.
                Assert.Equal(xml, File.ReadAllText(file, Encoding.Unicode).TrimStart('\uFEFF'));
                presenter.LoadXML(File.OpenRead(file));
                Assert.Equal(Steps(Sample()[0]), Steps(presenter.GetSequence("Open")));
            }
            finally
            {
                // Host.SaveFileName is static, so it is reset here to keep later tests from
                // writing to this path.
                Host.SaveFileName = null;
                File.Delete(file);
            }
        }
    }
}
