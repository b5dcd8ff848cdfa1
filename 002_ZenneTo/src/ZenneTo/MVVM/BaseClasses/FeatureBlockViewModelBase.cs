/*
 * Base view model for a block tied to one Feature. It keeps the block's visibility and enabled
 * state in step with the feature availability service. The block starts collapsed and disabled.
 * Each EnabledFeaturesChanged event from the service asks again whether this block's feature is
 * enabled. Nothing queries the service at construction, so a block whose feature is already
 * enabled stays hidden until the first change event.
 */
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Views.Interfaces;
using ZenneTo.Services.Interfaces;
using System;
using System.Windows;

namespace ZenneTo.MVVM.BaseClasses
{
    internal abstract class FeatureBlockViewModelBase : ViewModelBase
    {
        public FeatureBlockViewModelBase(IView view, IFeatureAvailibilityService featureAvailibilityService, Feature feature) : base(view)
        {
            FeatureAvailibilityService = featureAvailibilityService;
            Feature = feature;

            IsFeatureVisible = Visibility.Collapsed;
            IsFeatureEnabled = false;

            FeatureAvailibilityService.EnabledFeaturesChanged += FeatureAvailibilityService_EnabledFeaturesChanged;
        }

        public Visibility IsFeatureVisible
        {
            get => isFeatureVisible;
            private set => SetProperty(value, ref isFeatureVisible);
        }

        public bool IsFeatureEnabled
        {
            get => isFeatureEnabled;
            private set => SetProperty(value, ref isFeatureEnabled);
        }

        private Visibility isFeatureVisible;
        private bool isFeatureEnabled;
        private Feature Feature { get; }
        private IFeatureAvailibilityService FeatureAvailibilityService { get; }

        private void UpdateFeatureAvailibilityInfo(Feature feature)
        {
            // The two states move together. An enabled feature gives Visible, and a disabled one
            // gives Collapsed, never Hidden. This means a disabled block takes up no layout space.
            IsFeatureEnabled = FeatureAvailibilityService.IsFeatureEnabled(feature);

            if (IsFeatureEnabled)
            {
                IsFeatureVisible = Visibility.Visible;
            }
            else
            {
                IsFeatureVisible = Visibility.Collapsed;
            }
        }

        private void FeatureAvailibilityService_EnabledFeaturesChanged(object sender, EventArgs e)
        {
            UpdateFeatureAvailibilityInfo(Feature);
        }
    }
}
