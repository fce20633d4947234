/*
 * A value of a form field with its validation rules. Validate runs every rule on Value, puts the
 * messages of the rules that fail into Errors (a new list each time, so bindings see the change)
 * and sets IsValid; AddCustomError adds a message from elsewhere (for example the server's answer)
 * and marks the value invalid. IsValid starts true so that no error shows before the first check.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Jalvoria.Core.Validations
{
    public class ValidatableObject<T> : IValidity, INotifyPropertyChanged
    {
        private List<string> _errors = new List<string>();
        private T _value;
        private bool _isValid = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public List<string> Errors
        {
            get => _errors;
            private set
            {
                _errors = value;
                RaisePropertyChanged();
            }
        }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged();
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged();
            }
        }

        public bool Validate()
        {
            Errors = Validations
                .Where(rule => !rule.Check(Value))
                .Select(rule => rule.ValidationMessage)
                .ToList();

            IsValid = Errors.Count == 0;

            return IsValid;
        }

        public void AddCustomError(string message)
        {
            Errors = new List<string>(Errors) { message };
            IsValid = false;
        }

        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
