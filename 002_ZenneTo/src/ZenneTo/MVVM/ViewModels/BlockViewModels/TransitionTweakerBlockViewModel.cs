/*
 * View model for the TransitionTweaker feature block. It edits the list of pixel types for which
 * pumping is disabled, working directly on the TransitionTweaker object in the current print
 * order's settings. The view picks a PixelType to add from PixelTypes and selects an entry to
 * remove. Three RelayCommands add the picked type, remove the selected entry or clear the list,
 * and WPF re-queries their CanExecute checks through CommandManager. Visibility and enabled state
 * come from the base class for Feature.TransitionTweaker.
 */
using BrimeNex.PrisatiaFeatures.TransitionTweakerFeature;
using BrimeNex.Enumerations;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class TransitionTweakerBlockViewModel : FeatureBlockViewModelBase, ITransitionTweakerBlockViewModel
    {
        public TransitionTweakerBlockViewModel(ITransitionTweakerBlockView view, IFeatureAvailibilityService featureAvailibilityService, IPrintOrderDataAccessService printOrderDataAccessService) : base(view, featureAvailibilityService, Feature.TransitionTweaker)
        {
            // The reference is captured once here. If the service's print order or its settings
            // are replaced later, this block keeps editing the old object.
            TransitionTweaker = printOrderDataAccessService.PrintOrder.PrintSettings.Features.TransitionTweaker;

            AddPixelTypeCommand = new RelayCommand(AddPixelType, CanPixelTypeBeAdded);
            RemoveAllPixelTypesCommand = new RelayCommand(RemoveAllPixelTypes, CanAllPixelTypesBeRemoved);
            RemoveSelectedPixelCommand = new RelayCommand(RemoveSelectedPixelType, CanSelectedPixelBeRemoved);
        }

        public System.Windows.Input.ICommand AddPixelTypeCommand { get; set; }
        public System.Windows.Input.ICommand RemoveAllPixelTypesCommand { get; set; }
        public System.Windows.Input.ICommand RemoveSelectedPixelCommand { get; set; }

        public TransitionTweaker TransitionTweaker { get; }

        /// <summary>
        /// Each read builds a new list holding every PixelType value.
        /// </summary>
        public List<PixelType> PixelTypes => Enum.GetValues(typeof(PixelType)).Cast<PixelType>().ToList();
        public PixelType? SelectedPixelType { get; set; }
        /// <summary>
        /// These are plain auto-properties, filled by bindings from the view. Setting them in code
        /// raises no change notification.
        /// </summary>
        public PixelType PixelTypeToAdd { get; set; }



        private bool CanPixelTypeBeAdded(object value)
        {
            // Adding is blocked while the picked type is already in the list, so each type appears
            // at most once.
            return !TransitionTweaker.PixelsTypesToDisablePumping.Contains(PixelTypeToAdd);
        }
        private void AddPixelType(object value)
        {
            TransitionTweaker.PixelsTypesToDisablePumping.Add(PixelTypeToAdd);
        }
        private bool CanAllPixelTypesBeRemoved(object value)
        {
            return TransitionTweaker.PixelsTypesToDisablePumping.Any();
        }
        private void RemoveAllPixelTypes(object value)
        {
            TransitionTweaker.RemoveAllPixelTypesToDisablePumping();
        }
        private bool CanSelectedPixelBeRemoved(object value)
        {
            // This only checks that something is selected. Which entry it is gets resolved when
            // Remove runs.
            return SelectedPixelType.HasValue;
        }
        private void RemoveSelectedPixelType(object value)
        {
            TransitionTweaker.PixelsTypesToDisablePumping.Remove(SelectedPixelType.Value);
        }
    }
}
