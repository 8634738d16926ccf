/*
 * Gives bound objects a way to tell views that a property changed. OnPropertyChanged raises
 * PropertyChanged with a given name. SetProperty instead reads the name from a lambda such as ()
 * => Name, stores the value, and then raises the event.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;

namespace RasterTransAddin.Model
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void SetProperty<T>(
          ref T propField, T value, Expression<Func<T>> expr)
        {
            MemberExpression memberExpression = expr.Body as MemberExpression;
            if (memberExpression == null)
                throw new ArgumentException("Expression must be a MemberExpression!", "expr");

            // A field access such as () => _name also parses as a MemberExpression, but its member
            // is not a PropertyInfo, so it is rejected here.
            var pi = memberExpression.Member as System.Reflection.PropertyInfo;
            if (pi == null)
                throw new ArgumentException(
                  "Expression must be a PropertyExpression!", "expr");

            string propName = pi.Name;
            // The field is written and the event raised even when the new value equals the old
            // one.
            propField = value;
            OnPropertyChanged(propName);
        }
    }
}
