using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Controls
{
    /// <summary>
    /// Base of a dialog's view model: property change notification, validation rules whose messages
    /// are read per property, change tracking over the [TrackChanges] properties, and closing.
    /// </summary>
    public abstract class DialogViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
        private readonly List<Tuple<string, Func<bool>, Func<string>>> _rules = new List<Tuple<string, Func<bool>, Func<string>>>();
        private Dictionary<string, object> _baseline = new Dictionary<string, object>();
        private bool _canClose = true;
        private string _caption;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>Raised by Close; the argument is the dialog's result.</summary>
        public event EventHandler<bool> CloseRequested;

        public string Caption
        {
            get { return _caption; }
            set { SetProperty(ref _caption, value); }
        }

        public bool CanClose
        {
            get { return _canClose; }
            set { SetProperty(ref _canClose, value); }
        }

        public bool HasErrors => _errors.Count > 0;

        public void Close(bool result) => CloseRequested?.Invoke(this, result);

        public IEnumerable GetErrors(string propertyName) =>
            propertyName != null && _errors.TryGetValue(propertyName, out var error) ? new[] { error } : new string[0];

        /// <summary>Whether a [TrackChanges] property differs from its value at the last ResetChanges.</summary>
        public bool GetHasChanges() =>
            GetTrackedValues().Any(x => !Equals(x.Value, _baseline.TryGetValue(x.Key, out var old) ? old : null));

        public void ResetChanges() => _baseline = GetTrackedValues();

        /// <summary>Runs every rule; the first failing rule of a property gives its message.</summary>
        public bool Validate()
        {
            _errors.Clear();

            foreach (var rule in _rules.Where(x => !_errors.ContainsKey(x.Item1)))
            {
                if (!rule.Item2())
                    _errors[rule.Item1] = rule.Item3();
            }

            return !HasErrors;
        }

        /// <summary>Tells the error readers to read each validated property's message again.</summary>
        public void RaiseValidationError()
        {
            foreach (var propertyName in _rules.Select(x => x.Item1).Distinct())
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>Raises PropertyChanged for the properties that can't raise it themselves.</summary>
        public void Update()
        {
            foreach (var property in GetProperties<NotifyPropertyChangedAttribute>().Where(x => !x.GetCustomAttribute<NotifyPropertyChangedAttribute>().Notify))
                OnPropertyChanged(property.Name);
        }

        /// <summary>Update, and the commands read CanExecute again.</summary>
        public void UpdateState()
        {
            Update();

            foreach (var property in GetType().GetProperties().Where(x => typeof(ICommand).IsAssignableFrom(x.PropertyType)))
                ((ICommand)property.GetValue(this))?.RaiseCanExecuteChanged();
        }

        protected void AddValidationRule<TProperty, T>(Expression<Func<TProperty>> property, Func<T> target, Func<T, bool> isValid, Func<T, string> message) =>
            _rules.Add(Tuple.Create(((MemberExpression)property.Body).Member.Name, (Func<bool>)(() => isValid(target())), (Func<string>)(() => message(target()))));

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        /// <summary>Once validation has failed, each change validates again, so a mended error goes.</summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            if (HasErrors)
            {
                Validate();
                RaiseValidationError();
            }
        }

        private IEnumerable<PropertyInfo> GetProperties<TAttribute>() where TAttribute : Attribute =>
            GetType().GetProperties().Where(x => x.IsDefined(typeof(TAttribute)));

        private Dictionary<string, object> GetTrackedValues() =>
            GetProperties<TrackChangesAttribute>().ToDictionary(x => x.Name, x => x.GetValue(this));
    }
}
