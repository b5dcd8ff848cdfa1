using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.Resources.CustomControls
{
    /// <summary>
    /// Represents a custom tab button control with support for default and selected images.
    /// </summary>
    public partial class TabButton : RadioButton
    {
        // Dependency properties for customizing the behavior of the TabButton control
        public static readonly DependencyProperty DefaultImageProperty =
            DependencyProperty.Register("DefaultImage", typeof(string), typeof(TabButton));

        public static readonly DependencyProperty SelectedImageProperty =
            DependencyProperty.Register("SelectedImage", typeof(string), typeof(TabButton));

        /// <summary>
        /// Initializes a new instance of the TabButton class.
        /// </summary>
        public TabButton()
        {
            InitializeComponent();
            // The paths have no change callback, so a new path shows only on the next check,
            // uncheck or load. Empty paths leave the current image untouched.
            DefaultImage = string.Empty;
            SelectedImage = string.Empty;

            // The refresh waits for Loaded, so path values that XAML sets after the constructor
            // are picked up for the first image.
            DisplayedImage.Loaded += DisplayedImage_Loaded;
        }

        /// <summary>
        /// Gets or sets the default image for the tab button.
        /// </summary>
        public string? DefaultImage
        {
            get { return (string)GetValue(DefaultImageProperty); }
            set { SetValue(DefaultImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the image for the tab button when it's selected.
        /// </summary>
        public string? SelectedImage
        {
            get { return (string)GetValue(SelectedImageProperty); }
            set { SetValue(SelectedImageProperty, value); }
        }

        /// <summary>
        /// Handles the Checked event of the TabButton.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            UpdateImage();
        }

        /// <summary>
        /// Handles the Unchecked event of the TabButton.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            UpdateImage();
        }

        /// <summary>
        /// Handles the Loaded event of the DisplayedImage control.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event data.</param>
        private void DisplayedImage_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateImage();
        }

        /// <summary>
        /// Updates the displayed image based on the IsChecked property.
        /// </summary>
        private void UpdateImage()
        {
            // Check or uncheck can run before the named Image has been assigned, and then nothing
            // is drawn.
            if (DisplayedImage == null)
            {
                return;
            }

            // IsChecked is a nullable bool, so the indeterminate null state shows the default
            // image, just as false does.
            string? imagePath = IsChecked == true ? SelectedImage : DefaultImage;

            if (string.IsNullOrEmpty(imagePath))
            {
                return;
            }

            var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            // The path is parsed as a relative URI, so an absolute path or a pack URI here throws
            // UriFormatException.
            bitmapImage.UriSource = new Uri(imagePath, UriKind.Relative);
            bitmapImage.EndInit();
            DisplayedImage.Source = bitmapImage;
        }
    }
}
