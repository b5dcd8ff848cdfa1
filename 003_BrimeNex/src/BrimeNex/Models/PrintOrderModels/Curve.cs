/*
 * Represents one printable curve: it wraps a Rhino curve, points back to the slice and toolpath
 * that own it, and carries its subpaths, an optional transition, its end points and a link to
 * another Curve.
 */
using BrimeNex.Models.PrintOrderModels.Subpaths;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
namespace BrimeNex.Models.PrintOrderModels
{
    public class Curve
    {
        /// <summary>
        /// All three references are required and throw ArgumentNullException when null. Subpaths
        /// starts empty and, having no setter, always keeps the same list instance.
        /// </summary>
        public Curve(Rhino.Geometry.Curve rhinoCurve, Slice parentSlice, Toolpath parentToolpath)
        {
            RhinoCurve = rhinoCurve ?? throw new ArgumentNullException(nameof(rhinoCurve));
            ParentSlice = parentSlice ?? throw new ArgumentNullException(nameof(parentSlice));
            ParentToolpath = parentToolpath ?? throw new ArgumentNullException(nameof(parentToolpath));
            Subpaths = new List<SubpathBase>();
        }

        public Slice ParentSlice { get; set; }
        public Toolpath ParentToolpath { get; set; }
        public List<SubpathBase> Subpaths { get; }
        public TransitionBase Transition { get; set; }
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public Rhino.Geometry.Curve RhinoCurve { get; set; }
        public Curve Next { get; set; }
    }
}
