/*
 * Adds INotifyDataErrorInfo to the view model base. Each property set through this class's
 * SetProperty is validated by its name with PropertyValidationService. A failing property keeps
 * one error message in propertyErrors. ErrorsChanged fires only when a property's message appears,
 * disappears or changes text, and WPF bindings use that event to show or clear validation visuals.
 * HasErrors is true while any property still holds a message.
 */
using BrimeNex.Services.PropertyValidation;
using ZenneTo.MVVM.Views.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace ZenneTo.MVVM.BaseClasses
{
    internal class ValidationViewModelBase : ViewModelBase, INotifyDataErrorInfo
    {
        public ValidationViewModelBase(IView view) : base(view)
        {
            propertyErrors = new Dictionary<string, string>();
        }


        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors
        {
            get
            {
                if (propertyErrors.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        public IEnumerable GetErrors(string propertyName = null)
        {
            // A null or empty name returns every stored message, one per failing property, as a
            // new list.
            if (string.IsNullOrEmpty(propertyName))
            {
                return new List<string>(propertyErrors.Values);
            }

            if (propertyErrors.ContainsKey(propertyName) && !string.IsNullOrEmpty(propertyErrors[propertyName]))
            {
                return new List<string>() { propertyErrors[propertyName] };
            }

            // A property with no stored message gives null rather than an empty list.
            return null;
        }
        protected virtual void OnPropertyErrorsChanged(string propertyName = null)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Equal values return false without notifying or validating. Otherwise the field is
        /// stored, PropertyChanged is raised, and only then is the value validated, so a binding
        /// sees the new value before its errors update.
        /// </summary>
        protected bool SetProperty<T>(T value, ref T member, [CallerMemberName] string propertyName = null)
        {
            if (Equals(member, value))
            {
                return false;
            }
            member = value;
            RaisePropertyChanged(propertyName);
            ValidateProperty(propertyName, value);

            return true;
        }


        private Dictionary<string, string> propertyErrors;

        private void ValidateProperty(string propertyName, object propertyValue)
        {
            // Validation is looked up by the property name that CallerMemberName supplied, so the
            // same name is used as the key in propertyErrors.
            ValidationResult validationResult = PropertyValidationService.ValidatePropertyByName(propertyName, propertyValue);

            if (validationResult.IsValid)
            {
                if (propertyErrors.ContainsKey(propertyName))
                {
                    propertyErrors.Remove(propertyName);
                    OnPropertyErrorsChanged(propertyName);
                }
            }
            else if (!propertyErrors.ContainsKey(propertyName) || propertyErrors[propertyName] != (string)validationResult.ErrorContent)
            {
                // This adds or replaces the message. If a new value fails with the same text as
                // before, no ErrorsChanged is raised.
                propertyErrors[propertyName] = (string)validationResult.ErrorContent;
                OnPropertyErrorsChanged(propertyName);
            }
        }
    }
}
