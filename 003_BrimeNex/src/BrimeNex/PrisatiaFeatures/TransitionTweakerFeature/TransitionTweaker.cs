/*
 * Feature that keeps an observable list of PixelType values and starts disabled and empty. Reset
 * clears the list in place, so the collection instance stays the same and its change subscribers
 * see the clear.
 */
using System.Collections.ObjectModel;

using Rhino.Commands;

using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;

namespace BrimeNex.PrisatiaFeatures.TransitionTweakerFeature
{
    public class TransitionTweaker : FeatureBase
    {
        public TransitionTweaker() : base(false)
        {
            PixelsTypesToDisablePumping = new ObservableCollection<PixelType>();
        }
        public ObservableCollection<PixelType> PixelsTypesToDisablePumping { get; private set; }

        public override void Reset()
        {
            this.RemoveAllPixelTypesToDisablePumping();
        }

        public void RemoveAllPixelTypesToDisablePumping()
        {
            this.PixelsTypesToDisablePumping.Clear();
        }
    }
}
