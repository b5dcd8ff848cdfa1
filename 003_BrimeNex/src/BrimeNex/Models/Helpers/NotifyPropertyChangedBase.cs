/*
 * Implements INotifyPropertyChanged for subclasses; SetField stores a value and raises
 * PropertyChanged only when it differs under the default equality comparer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace BrimeNex.Models.Helpers
{
  public class NotifyPropertyChangedBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    /// <summary>
    /// The compiler fills in propertyName from the calling setter; returns false and raises nothing
    /// when the value is unchanged.
    /// </summary>
    protected virtual bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
      if (EqualityComparer<T>.Default.Equals(field, value))
        return false;

      field = value;
      OnPropertyChanged(propertyName!);
      return true;
    }
  }
}
