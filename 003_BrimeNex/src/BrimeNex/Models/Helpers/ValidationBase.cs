/*
 * Adds INotifyDataErrorInfo on top of property-change notification. Each SetField call that
 * changes a value also runs the property, by name, through PropertyValidationService. At most one
 * error message is stored per property name. HasErrors reports this object's errors and also,
 * recursively, the errors of child ValidationBase objects found by reflection in its properties
 * and list properties. ErrorsChanged fires only when a stored message is added, changed or
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

using BrimeNex.Services.PropertyValidation;

namespace BrimeNex.Models.Helpers
{
  public abstract class ValidationBase : NotifyPropertyChangedBase, INotifyDataErrorInfo
  {
    /// <summary>
    /// Maps a property name to its single current message; a missing key means the property is
    /// valid.
    /// </summary>
    private readonly Dictionary<string, string> propertyErrors;

    protected ValidationBase()
    {
      propertyErrors = new Dictionary<string, string>();
    }

    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    public bool HasErrors
    {
      get
      {
        // Recursive: each child's HasErrors checks its own children, so one invalid nested object
        // marks every ancestor as having errors.
        return propertyErrors.Any()
          || GetValidatableProperties().Any(p => p.HasErrors);
      }
    }

    public IEnumerable GetErrors(string? propertyName = null)
    {
      // A null or empty name returns all messages; an unknown or valid name returns null rather
      // than an empty list.
      if (string.IsNullOrEmpty(propertyName))
      {
        return new List<string>(propertyErrors.Values);
      }
      if (propertyErrors.ContainsKey(propertyName!) && !string.IsNullOrEmpty(propertyErrors[propertyName!]!))
      {
        return new List<string>() { propertyErrors[propertyName!] };
      }
      return null!;
    }

    protected virtual void OnPropertyErrorsChanged(string? propertyName = null)
    {
      ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }
    protected virtual List<ValidationBase> GetValidatableProperties()
    {
      List<ValidationBase> validatableProperties = new();
      foreach (PropertyInfo propertyInfo in GetType().GetProperties())
      {
        // Reading HasErrors through reflection would call back into this method and recurse
        // without end.
        if (propertyInfo.Name == nameof(HasErrors))
          continue;

        // Any property named Pixels is left out of the scan by name.
        if (propertyInfo.Name == "Pixels")
          continue;

        if (propertyInfo.GetValue(this) is null)
          continue;

        // List items are taken until the first item that is not a ValidationBase subclass; the
        // break ignores every item after it.
        if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
        {
          foreach (var item in (IList)propertyInfo.GetValue(this)!)
          {
            if (!item!.GetType().IsSubclassOf(typeof(ValidationBase)))
            {
              break;
            }
            validatableProperties.Add((ValidationBase)item);
          }
        }
        else if (propertyInfo.PropertyType.IsSubclassOf(typeof(ValidationBase)))
        {
          validatableProperties.Add((ValidationBase)propertyInfo.GetValue(this)!);
        }
      }
      return validatableProperties;
    }

    /// <summary>
    /// Works like the base SetField, then validates the new value after PropertyChanged has been
    /// raised; the rules are looked up by property name only.
    /// </summary>
    protected override bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
      if (EqualityComparer<T>.Default.Equals(field, value))
        return false;

      field = value;
      OnPropertyChanged(propertyName!);

      ValidateProperty(propertyName!, value);

      return true;
    }

    private void ValidateProperty(string propertyName, object? propertyValue)
    {
      ValidationResult result = PropertyValidationService.ValidatePropertyByName(propertyName, propertyValue);
      if (result.IsValid)
      {
        if (propertyErrors.ContainsKey(propertyName))
        {
          propertyErrors.Remove(propertyName);
          OnPropertyErrorsChanged(propertyName);
        }
      }
      else
      {
        // A repeated invalid set with the same message raises no ErrorsChanged.
        if (!propertyErrors.ContainsKey(propertyName) || propertyErrors[propertyName] != (string)result.ErrorContent)
        {
          propertyErrors[propertyName] = (string)result.ErrorContent;
          OnPropertyErrorsChanged(propertyName);
        }
      }
    }
  }
}
