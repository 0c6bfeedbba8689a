/*
 * Sizes the control's background, border, selection and highlight elements to the layout root,
 * then starts the AnimateSB storyboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TransitionCommon {
    public partial class AnimationRect : UserControl {
        public AnimationRect() {
            InitializeComponent();
        }
        public void StartAnimation() {
            SelectionHighlight.Width = BG.Width =
                Highlight.Width = border.Width = LayoutRoot.Width;
            SelectionHighlight.Height = BG.Height = border.Height = LayoutRoot.Height;

            // Highlight covers the lower half of BG. For example, a root 40 high gives a Highlight
            // 20 high placed at top 20.
            Highlight.Height = this.BG.Height / 2.0;
            Canvas.SetTop(Highlight, Highlight.Height);
            AnimateSB.Begin();
        }
    }
}
