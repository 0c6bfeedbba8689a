/*
 * A selectable entry drawn as a text over a colored rectangle in one grid cell; selection never
 * moves anything, since Select and DeSelect only switch the rectangle's opacity between 1 and 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TransitionCommon
{
    /// <summary>
    /// An entry of a backstage area: a text over a highlight that shows while it is selected.
    /// </summary>
    public class BackstageAreaItem : UserControl
    {
        TextBlock text = new TextBlock();
        Rectangle highlight = new Rectangle();

        public BackstageAreaItem()
        {
            text.Name = "ItemText";
            text.Margin = new Thickness(8, 4, 8, 4);
            FontManager.SetTextBlockFonts(text);
            highlight.Name = "ItemHighlight";
            highlight.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 228, 142));
            // Opacity 0 hides the highlight while it keeps its place, so selecting an item never
            // changes its size.
            highlight.Opacity = 0;

            Grid grid = new Grid();
            // The highlight is added before the text so that the text draws above it.
            grid.Children.Add(highlight);
            grid.Children.Add(text);
            this.Content = grid;
        }

        public void SetText(string s)
        {
            text.Text = s;
        }

        public void Select()
        {
            highlight.Opacity = 1;
        }

        public void DeSelect()
        {
            highlight.Opacity = 0;
        }
    }
}
