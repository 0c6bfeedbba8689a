/*
 * Checks that starting the highlight animation sizes its canvas, border and highlight path from
 * the LayoutRoot dimensions and fades the selection in, and that stopping the storyboard takes the
 * fade back out.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Xunit;

namespace TransitionCommon.Tests
{
    public class AnimationRectTests
    {
        [Fact]
        public void StartAnimation_SizesPartsFromLayoutRoot_AndFadesHighlightIn_StopFadesOut()
        {
            new Application();
            AnimationRect rect = new AnimationRect();
            rect.LayoutRoot.Width = 40;
            rect.LayoutRoot.Height = 30;
            Canvas selection = (Canvas)rect.FindName("SelectionHighlight");
            Path highlight = (Path)rect.FindName("Highlight");

            rect.StartAnimation();

            Assert.Equal(40, selection.Width);
            Assert.Equal(30, ((Border)rect.FindName("border")).Height);
            // The path takes half the 30-unit root height (30 / 2 = 15) and sits 15 down, so it
            // fills the lower half.
            Assert.Equal(15, highlight.Height);
            Assert.Equal(15, Canvas.GetTop(highlight));
            // Opacity reads 1 straight after StartAnimation, and Storyboard.Stop drops the
            // animated value, so the 0 checked next is the canvas's base opacity.
            Assert.Equal(1, selection.Opacity);
            ((Storyboard)rect.FindName("AnimateSB")).Stop();
            Assert.Equal(0, selection.Opacity);
        }
    }
}
