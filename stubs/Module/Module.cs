// Stand-in for the obfuscator's runtime class Module: every hidden token resolves to nothing (an empty string, or a delegate that does nothing and returns the default), and Get<T> looks a service up in ServiceContainer.Default. Nothing is decoded.
using System;
using System.Collections.Concurrent;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>Resolves the program's hidden tokens to nothing and looks up services.</summary>
public static class Module
{
    /// <summary>Hidden strings: <c>Module.String.Invoke(token)</c> is always "".</summary>
    public static readonly StringTokens String = new StringTokens();

    /// <summary>Hidden calls: <c>(SomeDelegate)Module.Invoke.Invoke(token)</c> is a delegate that does nothing.</summary>
    public static readonly CallTokens Invoke = new CallTokens();

    /// <summary>The service of type T registered in DevExpress.Mvvm's ServiceContainer.Default, or null.</summary>
    public static T Get<T>() where T : class
    {
        return DevExpress.Mvvm.ServiceContainer.Default.GetService<T>();
    }

    public sealed class StringTokens
    {
        internal StringTokens()
        {
        }

        public string Invoke(int token)
        {
            return string.Empty;
        }
    }

    public sealed class CallTokens
    {
        internal CallTokens()
        {
        }

        public dynamic Invoke(int token)
        {
            return EmptyCall.Instance;
        }
    }

    /// <summary>Converts to any delegate type as a delegate that ignores its arguments and returns default; to any other type as its default value.</summary>
    private sealed class EmptyCall : DynamicObject
    {
        internal static readonly EmptyCall Instance = new EmptyCall();
        private static readonly ConcurrentDictionary<Type, object> _cache = new ConcurrentDictionary<Type, object>();

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            result = _cache.GetOrAdd(binder.Type, Make);
            return true;
        }

        private static object Make(Type type)
        {
            if (typeof(Delegate).IsAssignableFrom(type) && type != typeof(Delegate) && type != typeof(MulticastDelegate))
            {
                MethodInfo signature = type.GetMethod("Invoke");
                ParameterExpression[] parameters = signature.GetParameters()
                    .Select(p => Expression.Parameter(p.ParameterType, p.Name))
                    .ToArray();
                return Expression.Lambda(type, Expression.Default(signature.ReturnType), parameters).Compile();
            }
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }
    }
}
