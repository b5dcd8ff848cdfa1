/*
 * Stores display settings for five visualisation layers: toolpaths, curves, directions,
 * transitions and pixels. Each layer has an on/off flag and a System.Drawing.Color. Every setter
 * goes through SetField so that bound views are notified. There is no constructor, so a new
 * instance starts with every layer disabled and every color equal to Color.Empty.
 * VisualisationLayersBlockViewModel reads these colors once when it is built, to create its WPF
 * brushes.
 */
using BrimeNex.Models.Helpers;
using System.Drawing;

namespace ZenneTo.MVVM.Models
{
    internal class VisualisationSettings : NotifyPropertyChangedBase
    {
        public bool ToolpathsLayerIsEnabled
        {
            get => toolpathsLayerIsEnabled;
            set => SetField(ref toolpathsLayerIsEnabled, value);
        }
        private bool toolpathsLayerIsEnabled;

        public bool CurvesLayerIsEnabled
        {
            get => curvesLayerIsEnabled;
            set => SetField(ref curvesLayerIsEnabled, value);
        }
        private bool curvesLayerIsEnabled;

        public bool DirectionLayerIsEnabled
        {
            get => directionLayerIsEnabled;
            set => SetField(ref directionLayerIsEnabled, value);
        }
        private bool directionLayerIsEnabled;

        public bool TransitionLayerIsEnabled
        {
            get => transitionLayerIsEnabled;
            set => SetField(ref transitionLayerIsEnabled, value);
        }
        private bool transitionLayerIsEnabled;

        public bool PixelsLayerIsEnabled
        {
            get => pixelsLayerIsEnabled;
            set => SetField(ref pixelsLayerIsEnabled, value);
        }
        private bool pixelsLayerIsEnabled;



        /// <summary>
        /// These are System.Drawing colors, not WPF ones. The layers view model converts them with
        /// DColorToSolidColorBrush before binding.
        /// </summary>
        public Color ToolpathsLayerColor
        {
            get => toolpathsLayerColor;
            set => SetField(ref toolpathsLayerColor, value);
        }
        private Color toolpathsLayerColor;


        public Color CurvesLayerColor
        {
            get => curvesLayerColor;
            set => SetField(ref curvesLayerColor, value);
        }
        private Color curvesLayerColor;


        public Color DirectionsLayerColor
        {
            get => directionsLayerColor;
            set => SetField(ref directionsLayerColor, value);
        }
        private Color directionsLayerColor;


        public Color TransitionsLayerColor
        {
            get => transitionsLayerColor;
            set => SetField(ref transitionsLayerColor, value);
        }
        private Color transitionsLayerColor;


        public Color PixelsLayerColor
        {
            get => pixelsLayerColor;
            set => SetField(ref pixelsLayerColor, value);
        }
        private Color pixelsLayerColor;

    }
}
