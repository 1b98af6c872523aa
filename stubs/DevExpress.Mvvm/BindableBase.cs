// Stand-in for the DevExpress MVVM library: BindableBase (property store and change notification), written from GaldeDex's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        protected BindableBase() { }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The name of the property or field the expression reads, e.g. () => Title gives "Title".</summary>
        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            Expression body = expression.Body;
            if (body is UnaryExpression unary) body = unary.Operand;
            if (body is MemberExpression member) return member.Member.Name;
            throw new ArgumentException("The expression must read a property, e.g. () => Name.", nameof(expression));
        }

        protected T GetValue<T>([CallerMemberName] string propertyName = null)
        {
            return values.TryGetValue(propertyName, out object value) ? (T)value : default(T);
        }

        protected bool SetValue<T>(T value, [CallerMemberName] string propertyName = null)
        {
            return SetStored(propertyName, value, null);
        }

        protected T GetProperty<T>(Expression<Func<T>> expression)
        {
            return GetValue<T>(GetPropertyName(expression));
        }

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value)
        {
            return SetStored(GetPropertyName(expression), value, null);
        }

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value, Action changedCallback)
        {
            return SetStored<T>(GetPropertyName(expression), value, changedCallback == null ? null : _ => changedCallback());
        }

        /// <summary>The callback receives the old value.</summary>
        protected bool SetProperty<T>(Expression<Func<T>> expression, T value, Action<T> changedCallback)
        {
            return SetStored(GetPropertyName(expression), value, changedCallback);
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(GetPropertyName(expression));
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
        {
            RaisePropertyChanged(GetPropertyName(expression));
        }

        private bool SetStored<T>(string propertyName, T value, Action<T> changedCallback)
        {
            T oldValue = GetValue<T>(propertyName);
            if (EqualityComparer<T>.Default.Equals(oldValue, value)) return false;
            values[propertyName] = value;
            RaisePropertyChanged(propertyName);
            changedCallback?.Invoke(oldValue);
            return true;
        }
    }
}
