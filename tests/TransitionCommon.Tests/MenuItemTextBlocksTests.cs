/*
 * Builds text blocks from menu metadata and checks how markers become formatting. In the item
 * text, "$" underlines the next letter. In tooltips, pairs of "/b" bold the text between them, and
 * the tooltip type picks a localized format line that is placed before the tooltip or replaces it.
 * Show flattens a text block into a short string so that the inline formatting can be compared in
 * one assertion.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Xunit;

namespace TransitionCommon.Tests
{
    public class MenuItemTextBlocksTests
    {
        static MenuItemTextBlocks Blocks(string text, string tooltip, ToolTipTypes type)
        {
            // Every block is built for the "en-US" culture, so the format strings are the ones
            // LibraryStringManager returns for that culture.
            return new MenuItemTextBlocks(new MenuItemMetaData { Text = text, Tooltip = tooltip, ToolTipType = type }, "en-US");
        }

        /// <summary>Each inline as text, bold ones in *, underlined ones in _, a line break as |.</summary>
        static string Show(TextBlock tb)
        {
            // The checks run in order: line break, then bold, then underline. Any inline other
            // than LineBreak must be a Run, or the cast throws.
            return string.Concat(tb.Inlines.Select(i => i is LineBreak ? "|" : i.FontWeight.Equals(FontWeights.Bold) ? "*" + ((Run)i).Text + "*"
                : i.TextDecorations == TextDecorations.Underline ? "_" + ((Run)i).Text + "_" : "[" + ((Run)i).Text + "]"));
        }

        [Fact]
        public void TextAsTextBlock_UnderlinesTheLetterAfterTheDollar()
        {
            // "$File" gives an underlined "F" followed by a plain "ile".
            Assert.Equal("_F_[ile]", Show(Blocks("$File", "", ToolTipTypes.Normal).TextAsTextBlock()));
            Assert.Equal("[Save ]_A_[s]", Show(Blocks("Save $As", "", ToolTipTypes.Normal).TextAsTextBlock()));
            TextBlock plain = Blocks("Plain", "", ToolTipTypes.Normal).TextAsTextBlock();
            // Text without "$" yields one plain run, so Text is the whole string at the UI font
            // size.
            Assert.Equal("Plain", plain.Text);
            Assert.Equal(FontManager.UIFontSize, plain.FontSize);
            // A trailing "$" underlines nothing and leaves an empty underlined run, shown as "__".
            Assert.Equal("[End]__", Show(Blocks("End$", "", ToolTipTypes.Normal).TextAsTextBlock()));
        }

        [Fact]
        public void ToolTipToTextBlock_Normal_GivesFormatLineBreakAndTooltipWithBoldWord()
        {
            TextBlock tb = Blocks("x", "Press /bCtrl+S/b to save", ToolTipTypes.Normal).ToolTipToTextBlock();

            string format = LibraryStringManager.GetStringByName("NormalToolTip");
            Assert.Contains("/b", format);
            // The runs before the first line break are the format line; joined, they equal the
            // format with its "/b" markers removed.
            Assert.Equal(format.Replace("/b", ""), string.Concat(tb.Inlines.TakeWhile(i => !(i is LineBreak)).Select(i => ((Run)i).Text)));
            // After the line break, "/bCtrl+S/b" splits into three runs: plain, bold "Ctrl+S",
            // plain.
            Assert.EndsWith("|[Press ]*Ctrl+S*[ to save]", Show(tb));
            Assert.Equal(TextWrapping.Wrap, tb.TextWrapping);
        }

        [Fact]
        public void ToolTipToTextBlock_OtherTypes_PickTheirFormat_OrThrow()
        {
            foreach (var pair in new[] { Tuple.Create(ToolTipTypes.Optional, "OptionalToolTip"), Tuple.Create(ToolTipTypes.Removed, "RemovedToolTip"),
                Tuple.Create(ToolTipTypes.Help, "HelpToolTip"), Tuple.Create(ToolTipTypes.BlueDeveloper, "BlueDeveloperToolTip"), Tuple.Create(ToolTipTypes.None, "NoToolTip") })
            {
                TextBlock tb = Blocks("x", "tip", pair.Item1).ToolTipToTextBlock();
                // For these types the whole text equals the format with "/b" removed, so the
                // tooltip "tip" is not part of it.
                Assert.Equal(LibraryStringManager.GetStringByName(pair.Item2).Replace("/b", ""), tb.Text);
            }
            Assert.Equal(12, Blocks("x", "tip", ToolTipTypes.Help).ToolTipToTextBlock().FontSize);
            // NormalBlue has no format line; only the tooltip is shown, with its bold pair
            // applied.
            Assert.Equal("*Only*[ this]", Show(Blocks("x", "/bOnly/b this", ToolTipTypes.NormalBlue).ToolTipToTextBlock()));
            // Assert.Throws requires exactly System.Exception, so Empty and Menu must throw that
            // base type, not a subclass.
            Assert.Throws<Exception>(() => Blocks("x", "tip", ToolTipTypes.Empty).ToolTipToTextBlock());
            Assert.Throws<Exception>(() => Blocks("x", "tip", ToolTipTypes.Menu).ToolTipToTextBlock());
            // A lone "/b" with no closing partner throws ArgumentException or a subclass of it,
            // which ThrowsAny allows.
            Assert.ThrowsAny<ArgumentException>(() => Blocks("x", "an /bunpaired marker", ToolTipTypes.Normal).ToolTipToTextBlock());
        }
    }
}
