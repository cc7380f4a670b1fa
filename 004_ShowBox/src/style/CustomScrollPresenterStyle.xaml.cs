/*
 * Event handler for the style's scroll presenter that stops single left clicks and lets double
 * clicks through.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Input;

namespace ShowBox.style
{
    /// <summary>
    /// CustomScrollPresenterStyle.xaml 的交互逻辑
    /// </summary>
    public partial class CustomScrollPresenterStyle : ResourceDictionary
    {
        public void ScrollContentPresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // Clearing Handled on ClickCount 2 lets a double click keep tunnelling to the content.
            if (e.ClickCount == 2)
            {
                e.Handled = false;
            }
        }

    }
}
