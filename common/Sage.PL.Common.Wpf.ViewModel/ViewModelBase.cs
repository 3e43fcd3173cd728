using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Sage.PL.Common.Wpf.Validation;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;

namespace Sage.PL.Common.Wpf.ViewModel
{
    /// <summary>
    /// Base of the program's view models: change notification, validation by registered policies,
    /// by validation attributes and by <see cref="OnValidate"/>, and the closing/dispose hooks.
    /// Holds no WPF type, so view models built on it load outside WPF.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo, IDisposable
    {
        private readonly List<ValidationMethod> validationPolicies = new List<ValidationMethod>();
        private readonly Dictionary<string, List<ValidationErrorInfo>> errors = new Dictionary<string, List<ValidationErrorInfo>>();
        private bool isValidating;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised after the errors of a property were recomputed.</summary>
        public event EventHandler ErrorsChanged;

        /// <summary>
        /// Raises PropertyChanged and validates the property. An empty name tells the view that
        /// every property changed.
        /// </summary>
        public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (!string.IsNullOrEmpty(propertyName) && !isValidating)
            {
                ValidateProperty(propertyName);
            }
        }

        public void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(GetPropertyName(property));
        }

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body as MemberExpression ?? (property.Body as UnaryExpression)?.Operand as MemberExpression;
            return body?.Member.Name;
        }

        #region Validation

        /// <summary>Adds a policy that is asked for errors each time a property is validated.</summary>
        public void RegisterValidationPolicy(ValidationMethod policy)
        {
            if (policy != null && !validationPolicies.Contains(policy))
            {
                validationPolicies.Add(policy);
            }
        }

        public void UnregisterValidationPolicy(ValidationMethod policy)
        {
            validationPolicies.Remove(policy);
        }

        /// <summary>All errors currently held, by property.</summary>
        public IEnumerable<ValidationErrorInfo> Errors => errors.Values.SelectMany(e => e);

        public bool HasErrors => Errors.Any(e => e.Severity != ErrorSeverity.Warning);

        /// <summary>True when an error that blocks saving (Error or MustFix) is held.</summary>
        public bool HasViewErrors => HasErrors;

        public IList<ValidationErrorInfo> GetErrors(string propertyName)
        {
            List<ValidationErrorInfo> list;
            return errors.TryGetValue(propertyName ?? string.Empty, out list) ? list : new List<ValidationErrorInfo>();
        }

        /// <summary>
        /// Recomputes the errors of one property from its validation attributes, the registered
        /// policies and <see cref="OnValidate"/>.
        /// </summary>
        public virtual void ValidateProperty(string propertyName)
        {
            var found = new List<ValidationErrorInfo>();
            var property = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                var attributes = property.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.ValidationAttribute), true)
                    .Cast<System.ComponentModel.DataAnnotations.ValidationAttribute>().ToList();
                if (attributes.Count > 0)
                {
                    var value = property.GetValue(this, null);
                    foreach (var attribute in attributes)
                    {
                        if (!attribute.IsValid(value))
                        {
                            found.Add(new ValidationErrorInfo
                            {
                                PropertyName = propertyName,
                                Message = attribute.FormatErrorMessage(propertyName),
                                Severity = ErrorSeverity.Error
                            });
                        }
                    }
                }
            }

            foreach (var policy in validationPolicies.ToList())
            {
                var result = policy(this, propertyName);
                if (result != null)
                {
                    found.AddRange(result);
                }
            }

            var appender = new ErrorInfoAppender(propertyName);
            isValidating = true;
            try
            {
                OnValidate(appender);
            }
            finally
            {
                isValidating = false;
            }
            found.AddRange(appender.Errors);

            SetErrors(propertyName, found);
        }

        /// <summary>Validates every public property of the view model, then the whole object (policies asked with an empty name).</summary>
        public virtual void ValidateAll()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && property.DeclaringType != typeof(ViewModelBase))
                {
                    ValidateProperty(property.Name);
                }
            }
            ValidateProperty(string.Empty);
        }

        /// <summary>True when no blocking error is held after validating every property.</summary>
        public bool Validate()
        {
            ValidateAll();
            return !HasErrors;
        }

        /// <summary>Hook for errors computed in code; appended to those of the validated property.</summary>
        protected virtual void OnValidate(IErrorInfoAppender errorInfoAppender)
        {
        }

        private void SetErrors(string propertyName, List<ValidationErrorInfo> found)
        {
            var byProperty = found.GroupBy(e => e.PropertyName ?? propertyName).ToList();
            errors.Remove(propertyName);
            foreach (var group in byProperty)
            {
                errors[group.Key] = group.ToList();
            }
            ErrorsChanged?.Invoke(this, EventArgs.Empty);
        }

        string IDataErrorInfo.Error => Error;

        string IDataErrorInfo.this[string columnName] => this[columnName];

        /// <summary>
        /// Validates every property and the whole object (as <see cref="ValidateAll"/> does), then gives the
        /// messages the indexer gives for every property with errors and for the whole object (empty name),
        /// one a line, each once.
        /// </summary>
        public string Error
        {
            get
            {
                ValidateAll();
                return string.Join(Environment.NewLine, errors.Keys.Concat(new[] { string.Empty }).Distinct().ToList()
                    .Select(name => this[name]).Where(message => !string.IsNullOrEmpty(message))
                    .SelectMany(message => message.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)).Distinct());
            }
        }

        /// <summary>The messages of the property's errors, one a line; null when it has none.</summary>
        public virtual string this[string columnName]
        {
            get
            {
                var list = GetErrors(columnName);
                return list.Count == 0 ? null : string.Join(Environment.NewLine, list.Select(e => e.Message));
            }
        }

        private sealed class ErrorInfoAppender : IErrorInfoAppender
        {
            private readonly string validatedProperty;
            public readonly List<ValidationErrorInfo> Errors = new List<ValidationErrorInfo>();

            public ErrorInfoAppender(string validatedProperty)
            {
                this.validatedProperty = validatedProperty;
            }

            public void UpdatePropertyError(string propertyName, string message)
            {
                Add(propertyName, message, ErrorSeverity.Error);
            }

            public void UpdatePropertyWarning(string propertyName, string message)
            {
                Add(propertyName, message, ErrorSeverity.Warning);
            }

            private void Add(string propertyName, string message, ErrorSeverity severity)
            {
                if (propertyName == validatedProperty)
                {
                    Errors.Add(new ValidationErrorInfo { PropertyName = propertyName, Message = message, Severity = severity });
                }
            }
        }

        #endregion

        #region Background work

        /// <summary>Raised with the exception a task started by <see cref="StartTask"/> ended with.</summary>
        public event Action<Exception> BackgroundExceptionOccured;

        /// <summary>Starts the task; its exception, if any, is reported through <see cref="BackgroundExceptionOccured"/>.</summary>
        protected void StartTask(System.Threading.Tasks.Task task)
        {
            task.ContinueWith(t => BackgroundExceptionOccured?.Invoke(t.Exception.GetBaseException()),
                System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            task.Start();
        }

        /// <summary>Continuation for a faulted task: reports its exception through <see cref="BackgroundExceptionOccured"/>.</summary>
        protected void RunEventOnTaskErrors(System.Threading.Tasks.Task task)
        {
            BackgroundExceptionOccured?.Invoke(task.Exception?.GetBaseException());
        }

        #endregion

        #region Closing and disposing

        /// <summary>Called when the frame that shows the view model closes; detaches handlers.</summary>
        public virtual void ClosingFrame()
        {
            UnregisterEventHandlers();
        }

        protected virtual void UnregisterEventHandlers()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                PropertyChanged = null;
                ErrorsChanged = null;
                validationPolicies.Clear();
            }
        }

        #endregion
    }
}
