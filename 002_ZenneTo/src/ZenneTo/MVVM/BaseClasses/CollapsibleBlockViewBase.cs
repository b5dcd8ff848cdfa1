/*
 * Gives a user control a collapsible section: one button toggles a panel between its measured
 * height and zero, and the button rotates to show the state. A derived view calls
 * ConfigureCollapsibleBlock once with its button and panel, before any click. Each click flips
 * isCollapsed and runs two animations side by side. Before collapsing, the click stores the
 * panel's current ActualHeight, and expanding animates back to that stored value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZenneTo.MVVM.BaseClasses
{
    public class CollapsibleBlockViewBase : UserControl
    {
        private Button collapseButton;
        private Panel contentPanel;
        private bool isCollapsed;
        private double expandedHeight;

        protected void ConfigureCollapsibleBlock(Button button, Panel panel)
        {
            collapseButton = button;
            contentPanel = panel;

            isCollapsed = false;

            // The storyboard in RotateButton animates "RenderTransform.Angle", so this
            // RotateTransform must be in place before the first click. It rotates around the point
            // (10,10).
            collapseButton.RenderTransform = new RotateTransform(0, 10, 10);
            collapseButton.Click += CollapseButton_Click;
        }
        private void CollapseButton_Click(object sender, RoutedEventArgs e)
        {
            if (isCollapsed)
            {
                RotateButton(-90, 0);
                CollapseOrExpandPanel(0, expandedHeight);

                isCollapsed = false;
            }
            else
            {
                RotateButton(0, -90);
                // The height is read here, just before collapsing. If the content grows while the
                // panel is collapsed, expanding still returns to the old height.
                expandedHeight = contentPanel.ActualHeight;
                CollapseOrExpandPanel(expandedHeight, 0);

                isCollapsed = true;
            }
        }
        private void RotateButton(double from, double to, double duration = 0.3)
        {
            DoubleAnimation rotate = new DoubleAnimation()
            {
                Duration = TimeSpan.FromSeconds(duration),
                EasingFunction = new PowerEase(),
                From = from,
                To = to 
            };

            Storyboard storyboard  = new Storyboard();
            storyboard.Children.Add(rotate);
            // The target is found by name within the scope given to Begin(this), so the button
            // needs a Name that this control can resolve.
            Storyboard.SetTargetName(storyboard, collapseButton.Name);
            Storyboard.SetTargetProperty(storyboard, new PropertyPath("RenderTransform.Angle"));

            storyboard.Begin(this);
        }

        private void CollapseOrExpandPanel(double from, double to, double duration = 0.3)
        {
            DoubleAnimation animation = new DoubleAnimation()
            {
                Duration = TimeSpan.FromSeconds(duration),
                EasingFunction = new PowerEase() { EasingMode = EasingMode.EaseOut },
                From = from,
                To = to,
            };

            // Once the animation ends, Height keeps its final value, so the panel stays at 0 or at
            // the stored height.
            contentPanel.BeginAnimation(Panel.HeightProperty, animation);
        }
    }
}
