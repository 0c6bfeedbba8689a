using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace TransitionCommon
{
  /// <summary>
  /// Gives every text of the mock windows the same UI font.
  /// </summary>
  public static class FontManager
  {
    public const string UIFontFamily = "Tahoma";
    public const double UIFontSize = 11;

    public static void SetTextBlockFonts(TextBlock tb)
    {
      tb.FontFamily = new FontFamily(UIFontFamily);
      tb.FontSize = UIFontSize;
    }

    public static void SetTextBoxFonts(TextBox tb)
    {
      tb.FontFamily = new FontFamily(UIFontFamily);
      tb.FontSize = UIFontSize;
    }
  }
}
