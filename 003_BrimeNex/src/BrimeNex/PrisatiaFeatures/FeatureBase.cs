/*
 * Base for feature settings that can be switched on and off. While a feature is disabled it offers
 * no child objects for validation, so nested errors in a disabled feature don't count toward
 * HasErrors. IsEnabled itself is still validated through SetField. Subclasses supply Reset.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;

using BrimeNex.Services.PropertyValidation;
using BrimeNex.Models.Helpers;

namespace BrimeNex.PrisatiaFeatures
{
  public abstract class FeatureBase : ValidationBase
  {
    private bool isEnabled;

    public abstract void Reset();

    /// <summary>
    /// Passing false matches the field's default, so SetField sees no change and raises no event.
    /// </summary>
    protected FeatureBase(bool isEnabled = false)
    {
      IsEnabled = isEnabled;
    }

    public bool IsEnabled
    {
      get => isEnabled;
      set => SetField(ref isEnabled, value);
    }

    /// <summary>
    /// Return all the validatable properties of the class
    /// </summary>
    protected override List<ValidationBase> GetValidatableProperties()
    {
      if (IsEnabled)
      {
        return base.GetValidatableProperties();
      }
      return new List<ValidationBase>();
    }
  }
}
