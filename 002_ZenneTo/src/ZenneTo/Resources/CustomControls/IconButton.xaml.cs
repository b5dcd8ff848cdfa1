using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZenneTo.Resources.CustomControls
{
    /// <summary>
    /// Interaction logic for IconButton.xaml
    /// 
    /// So the idea of this user control is obviously an Icon Button. It has an Icon and a CAption. Both can be set by properties
    /// </summary>
    public partial class IconButton : Button
    {

        #region Properties
        /// <summary>
        /// Caption of the button will be shown under the icon
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(IconButton));

        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue. XAML bindings and styles set the
        /// dependency property directly and bypass this setter, so logic added here would not run
        /// for them.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }


        /// <summary>
        /// Source of the iconbutton it is given on construction
        /// </summary>
        public static readonly DependencyProperty IconSourceProperty =
            DependencyProperty.Register("IconSource", typeof(BitmapSource), typeof(IconButton));

        /// <summary>
        /// No default metadata is registered, so IconSource, like the other three properties, stays
        /// null until it is set.
        /// </summary>
        public BitmapSource IconSource
        {
            get { return (BitmapSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }

        }


        /// <summary>
        /// Styling of icon can altered here and set.
        /// </summary>
        public static readonly DependencyProperty IconStyleProperty =
            DependencyProperty.Register("IconStyle", typeof(Style), typeof(IconButton));

        public Style IconStyle
        {
            get { return (Style)GetValue(IconStyleProperty); }
            set { SetValue(IconStyleProperty, value); }
        }

        /// <summary>
        /// Styling of caption can altered here and set.
        /// </summary>
        public static readonly DependencyProperty TextStyleProperty =
            DependencyProperty.Register("TextStyle", typeof(Style), typeof(IconButton));

        /// <summary>
        /// None of the four properties has a change callback. Any visual effect of these values
        /// comes from bindings in the markup.
        /// </summary>
        public Style TextStyle
        {
            get { return (Style)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }
        #endregion

        public IconButton()
        {
            // Loads the markup from IconButton.xaml for this Button subclass.
            InitializeComponent();
        }
    }
}
