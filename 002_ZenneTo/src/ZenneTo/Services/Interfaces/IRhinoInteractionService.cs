using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature;
using Rhino;
using Rhino.Geometry;

namespace ZenneTo.Services.Interfaces
{
    /// <summary>
    /// Asks the user for input in Rhino and keeps the Rhino document in step with the print order.
    /// </summary>
    internal interface IRhinoInteractionService
    {
        RhinoDoc RhinoDocument { get; }

        List<Toolpath> GetToolpathsFromUserInput(ToolpathSettings defaultToolpathSettings, QuadRemeshParameters quadRemeshParameters);

        void HighlightToolpathsInRhino(ObservableCollection<Toolpath> toolpaths, List<Toolpath> toolpathsToHighlight = null);

        Gradient GetSquareGradientFromUserInput();

        Gradient GetCircularGradientFromUserInput();

        void RemoveGradientsFromRhinoInterface(List<Gradient> gradients);

        void ClearVisualisationLayers(PrintOrder printOrder);

        Guid AddStartpoint(PrintOrder printOrder, Guid currentStartingPointGuid);

        void UpdateRhinoObjectReferencesInPrintOrder(PrintOrder printOrder);
    }
}
