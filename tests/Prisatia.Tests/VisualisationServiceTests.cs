/*
 * Checks that making the transitions layer a second time under the same parent clears the objects
 * that were already on it.
 */
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Services;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.ObjectModel;
using System.Drawing;
using Xunit;

namespace Prisatia.Tests
{
    public class VisualisationServiceTests
    {
        [Fact]
        public void CreateTransitionsLayer_OnAnExistingLayer_RemovesWhatWasDrawnThereBefore()
        {
            var doc = RhinoDoc.ActiveDoc;
            var parentLayer = doc.Layers[doc.Layers.Add(new Layer { Name = "Prisatia-Visualisation-Test" })];
            // No toolpaths are given, so after this call the layer holds only the point the test
            // adds.
            var transitionsLayer = VisualisationService.CreateTransitionsLayer(doc, parentLayer, new ObservableCollection<Toolpath>(), Color.Red, true);
            doc.Objects.AddPoint(new Point3d(0, 0, 0), new ObjectAttributes { LayerIndex = transitionsLayer.Index });

            // A second call under the same parent layer must reuse the layer and empty it.
            VisualisationService.CreateTransitionsLayer(doc, parentLayer, new ObservableCollection<Toolpath>(), Color.Red, true);

            Assert.DoesNotContain(doc.Objects, o => o.Attributes.LayerIndex == transitionsLayer.Index);
        }
    }
}
