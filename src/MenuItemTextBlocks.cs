using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Infusion.Silverlight.Controls;

namespace TransitionCommon
{
  /// <summary>
  /// This class accepts a MenuItem and extracts it's Text and Tooltip
  /// and converts it into a TextBlock that can be used where needed.
  /// We do the extractions because the Text can have underline formatting (via the $)
  /// and the Tooltip can have bold formating (via the /b)
  /// </summary>
  public class MenuItemTextBlocks
  {

    public string Culture { get; private set; }
    public MenuItemMetaData MenuItem { get; private set; }

    public MenuItemTextBlocks(MenuItemMetaData mi, string culture)
    {
      Culture = culture;
      this.MenuItem = mi;
    }

    /// <summary>
    /// Takes the MenuITem.Tooltip and converts it into a TextBlock in the correct formatting
    /// depending on the ToolTipType.  The formatting is looked up by name at runtime.
    /// </summary>
    public TextBlock ToolTipToTextBlock()
    {

      // The block built here is discarded by every case below, since each one replaces tb with a
      // new block from GetFormattedToolTipTextBlock.
      TextBlock tb = new TextBlock();
      FontManager.SetTextBlockFonts(tb);

      switch (MenuItem.ToolTipType)
      {

        case ToolTipTypes.Optional:
          tb = GetFormattedToolTipTextBlock("OptionalToolTip");
          tb.FontSize = 12;
          tb.TextWrapping = TextWrapping.Wrap;
          break;

        case ToolTipTypes.Removed:
          tb = GetFormattedToolTipTextBlock("RemovedToolTip");
          tb.FontSize = 12;
          tb.TextWrapping = TextWrapping.Wrap;
          break;

        case ToolTipTypes.Help:
          tb = GetFormattedToolTipTextBlock("HelpToolTip");
          tb.FontSize = 12;
          tb.TextWrapping = TextWrapping.Wrap;
          break;

        // The looked-up format text is dropped and only the tooltip itself is shown, parsed for /b
        // markers.
        case ToolTipTypes.NormalBlue:
          tb = GetFormattedToolTipTextBlock("NormalBlueToolTip");
          tb.Inlines.Clear();
          FormattedTextBlock(tb, MenuItem.Tooltip);
          tb.FontSize = 12;
          tb.TextWrapping = TextWrapping.Wrap;
          break;

        case ToolTipTypes.BlueDeveloper:
          tb = GetFormattedToolTipTextBlock("BlueDeveloperToolTip");
          break;

        case ToolTipTypes.None:
          tb = GetFormattedToolTipTextBlock("NoToolTip");
          break;

        // The tooltip is appended after the looked-up format text, on a new line.
        case ToolTipTypes.Normal:
          tb = GetFormattedToolTipTextBlock("NormalToolTip");
          tb.TextWrapping = TextWrapping.Wrap;
          tb.Inlines.Add(new LineBreak());
          FormattedTextBlock(tb, MenuItem.Tooltip);

          break;

        // ToolTipTypes.Empty and ToolTipTypes.Menu have no case, so they throw here.
        default:
          throw new Exception("Formatting does not exist for this ToolTip");
      }

      return tb;

    }

    /// <summary>
    /// Looks up the format for the given toolTipName through the LibraryStringManager.
    /// </summary>
    private TextBlock GetFormattedToolTipTextBlock(string toolTipName)
    {
      return FormattedTextBlock(LibraryStringManager.GetStringByName(toolTipName));
    }

    /// <summary>
    /// Takes a string and if there is any formatting that needs to be done replaces it
    /// in the TextBlock as needed.  The formatting used is /b for bold.  The reason we
    /// need extra formatting capabilities for tool tips is that we have tool tips that
    /// have more than one format.
    /// </summary>
    private TextBlock FormattedTextBlock(string txt)
    {
      return FormattedTextBlock(new TextBlock(), txt);
    }

    /// <summary>
    /// Markers must come in pairs: the text between each pair is bold, and the rest is plain. For
    /// example, "a/bB/bc" gives "a", a bold "B" and "c". An unpaired marker makes IndexOf return
    /// -1, so Substring throws.
    /// </summary>
    private TextBlock FormattedTextBlock(TextBlock tb, string txt)
    {

      int t = 0;
      int last = 0;
      while (txt.IndexOf("/b", t) != -1)
      {

        if (txt.IndexOf("/b", t) != -1)
        {
          t = txt.IndexOf("/b", t);
          // No plain run is added when a marker follows right after the previous one or starts the
          // text.
          if (last != t)
          {
            Run r1 = new Run();
            r1.Text = txt.Substring(last, t - last);
            tb.Inlines.Add(r1);
          }


          Run r = new Run();
          last = t + 2;
          t = txt.IndexOf("/b", last);
          r.Text = txt.Substring(last, t - last);
          r.FontWeight = FontWeights.Bold;
          tb.Inlines.Add(r);

          t = t + 2;// move past the /b;
          last = t;
        }

      }

      // After the loop, t points past the last closing marker, or is still 0 when there were no
      // markers, so any tail text becomes one plain run.
      if (t != txt.Length)
      {
      Run r2 = new Run();
      r2.Text = txt.Substring(t);
      tb.Inlines.Add(r2);
      }

      // Fonts are set after the runs are added, so each call site gets the same font handling.
      FontManager.SetTextBlockFonts(tb);
      return tb;

    }

    /// <summary>
    /// Converts a text string to a TextBlock.  The character following the first $ sign
    /// is underlined and printed without the $.  That is the $ is an escape character.
    /// </summary>
    public TextBlock TextAsTextBlock()
    {

      TextBlock tb = new TextBlock();

      if (MenuItem.Text.IndexOf('$') != -1)
      {
        int dolPos = MenuItem.Text.IndexOf('$');

        if (dolPos != 0)
        {
          Run r = new Run();
          r.Text = MenuItem.Text.Substring(0, dolPos);
          tb.Inlines.Add(r);
        }
        Run r1 = new Run();
        // Text ending in $ has no character to underline, so this run is then empty.
        r1.Text = MenuItem.Text.Substring(dolPos + 1, Math.Min(1, MenuItem.Text.Length - dolPos - 1));
        r1.TextDecorations = TextDecorations.Underline;
        tb.Inlines.Add(r1);


        if (dolPos != MenuItem.Text.Length - 1)
        {
          Run r2 = new Run();
          // This skips both the $ and the underlined character. For example, "$File" gives an
          // underlined "F" followed by "ile".
          r2.Text = MenuItem.Text.Substring(dolPos + 2);
          tb.Inlines.Add(r2);
        }
      }
      else
      {
        tb.Text = MenuItem.Text;
      }
      FontManager.SetTextBlockFonts(tb);
      return tb;
    }


  }

}
