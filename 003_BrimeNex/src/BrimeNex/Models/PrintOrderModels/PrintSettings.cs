using System;
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Newtonsoft.Json;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents the print settings for a print order.
    /// </summary>
    public class PrintSettings : ValidationBase
    {
        private PrintMode printMode;
        private float lineSliceLength;
        private float arcSliceLength;
        private float nurbSliceLength;
        private float transitionWidth;
        private bool hasRotatingZAxis;
        private bool usesManualPrintSequence;
        private Point3d startingPoint;
        private Guid startingPointGuid;
        private PrisatiaFeatures.Features features;

        /// <summary>
        /// Every setting is left at its default, with a fresh Features instance. Json.NET uses this
        /// constructor, and Features is excluded from JSON, so a deserialized object always has a
        /// new Features instance.
        /// </summary>
        public PrintSettings()
        {
            Features = new PrisatiaFeatures.Features();
        }

        /// <summary>
        /// StartingPoint is not a parameter here and stays at the origin.
        /// </summary>
        public PrintSettings(PrintMode printMode, float lineSliceLength, float arcSliceLength, float nurbSliceLength,
            float transitionWidth, bool hasRotatingZAxis, bool usesManualPrintSequence)
        {
            PrintMode = printMode;
            LineSliceLength = lineSliceLength;
            ArcSliceLength = arcSliceLength;
            NurbSliceLength = nurbSliceLength;
            TransitionWidth = transitionWidth;
            HasRotatingZAxis = hasRotatingZAxis;
            UsesManualPrintSequence = usesManualPrintSequence;
            Features = new PrisatiaFeatures.Features();
            StartingPointGuid = Guid.Empty;
        }

        /// <summary>
        /// Gets or sets the print mode (e.g., Normal, Manual/Hybrid).
        /// </summary>
        public PrintMode PrintMode
        {
            get { return printMode; }
            set { SetField(ref printMode, value, nameof(PrintMode)); }
        }

        /// <summary>
        /// Gets or sets the maximum slice length of a straight line.
        /// </summary>
        public float LineSliceLength
        {
            // Each subpath type divides by its own maximum slice length: lines use this one, arcs
            // and NURBS curves use theirs.
            get { return lineSliceLength; }
            set { SetField(ref lineSliceLength, value, nameof(LineSliceLength)); }
        }

        /// <summary>
        /// Gets or sets the maximum slice length of an arc.
        /// </summary>
        public float ArcSliceLength
        {
            get { return arcSliceLength; }
            set { SetField(ref arcSliceLength, value, nameof(ArcSliceLength)); }
        }

        /// <summary>
        /// Gets or sets the maximum slice length of a NURB curve.
        /// </summary>
        public float NurbSliceLength
        {
            get { return nurbSliceLength; }
            set { SetField(ref nurbSliceLength, value, nameof(NurbSliceLength)); }
        }

        /// <summary>
        /// Gets or sets the width of the transition between layers.
        /// </summary>
        public float TransitionWidth
        {
            get { return transitionWidth; }
            set { SetField(ref transitionWidth, value, nameof(TransitionWidth)); }
        }

        /// <summary>
        /// Gets or sets whether the manipulator rotates around the Z axis.
        /// </summary>
        public bool HasRotatingZAxis
        {
            // This value is passed to pixel generation for every subpath type, including
            // transitions.
            get { return hasRotatingZAxis; }
            set { SetField(ref hasRotatingZAxis, value, nameof(HasRotatingZAxis)); }
        }

        /// <summary>
        /// Gets or sets whether manual manipulator steering is needed.
        /// </summary>
        public bool UsesManualPrintSequence
        {
            get { return usesManualPrintSequence; }
            set { SetField(ref usesManualPrintSequence, value, nameof(UsesManualPrintSequence)); }
        }

        /// <summary>
        /// Gets or sets the starting point of the manipulator in the Rhino workspace.
        /// </summary>
        public Point3d StartingPoint
        {
            get { return startingPoint; }
            set { SetField(ref startingPoint, value, nameof(StartingPoint)); }
        }

        /// <summary>
        /// Gets or sets the Guid of the starting point object in Rhino.
        /// </summary>
        public Guid StartingPointGuid
        {
            get { return startingPointGuid; }
            set { SetField(ref startingPointGuid, value, nameof(StartingPointGuid)); }
        }

        /// <summary>
        /// Gets or sets the features available in the print settings.
        /// </summary>
        [JsonIgnore]
        public PrisatiaFeatures.Features Features
        {
            get { return features; }
            set { SetField(ref features, value, nameof(Features)); }
        }

        /// <summary>
        /// Creates a deep copy of the print settings.
        /// </summary>
        /// <returns>A deep copy of the print settings.</returns>
        public PrintSettings DeepCopy()
        {
            // MemberwiseClone copies every field, including the Features reference. That reference
            // is replaced below so the copy does not share it with this instance.
            PrintSettings copy = (PrintSettings)MemberwiseClone();
            copy.Features = new PrisatiaFeatures.Features();
            // The copy's features start reset instead of being carried over from this instance.
            copy.Features.ResetAllFeatures();
            // The copy is detached from the Rhino starting point object. Only the coordinates are
            // kept, and since Point3d is a struct they are copied by value.
            copy.StartingPointGuid = Guid.Empty;
            copy.StartingPoint = new Point3d(StartingPoint);
            return copy;
        }
    }
}
