/*
 * Exposes two non-public instance methods of WPF's PropertyPath, GetValue and SetContext, as
 * extension methods by binding each of them once to a delegate in the static constructor;
 * DataTransferObjectFactory sets the context and reads the value while holding the returned
 * handle.
 */
using System;
using System.Windows;

namespace GaldeDex.Data
{
    static class PropertyPathExtensions
    {
        static readonly GetValueDelegate _getValue;
        static readonly SetContextDelegate _setContext;

        static PropertyPathExtensions()
        {
            var pathType = typeof(PropertyPath);
            var getValue = pathType.GetMethod("GetValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // Binding an instance method's MethodInfo without a target yields an open delegate
            // whose first argument is the path; if either method is not found, the static
            // constructor throws and the class cannot be used.
            _getValue = (GetValueDelegate)Delegate.CreateDelegate(typeof(GetValueDelegate), getValue);
            var setContext = pathType.GetMethod("SetContext", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            _setContext = (SetContextDelegate)Delegate.CreateDelegate(typeof(SetContextDelegate), setContext);
        }

        internal static object GetValue(this PropertyPath path)
        {
            return _getValue(path);
        }

        internal static IDisposable SetContext(this PropertyPath path, object rootItem)
        {
            return _setContext(path, rootItem);
        }
    }
}
