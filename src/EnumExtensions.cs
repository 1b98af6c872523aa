/*
 * Enum helpers that find a value's position, parse names, list values and names, and return
 * display text from Description attributes. GetDescriptors builds the descriptions once per enum
 * type and keeps them in a concurrent cache keyed by type, so later GetDescription calls on that
 * type are dictionary lookups. The generic IndexOf and IsNullOrEmpty work on any sequence.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GaldeDex {
    static class EnumExtensions {

        /// <summary>
        /// For each enum type, maps every value to a function that returns its description or, when
        /// it has none, its name.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Dictionary<Enum, Func<string>>> _typeCache;

        static EnumExtensions() {
            _typeCache = new ConcurrentDictionary<Type, Dictionary<Enum, Func<string>>>();
        }

        /// <summary>
        /// Retrieve index of enum value in array of enum values.
        /// </summary>
        /// <example>
        /// <code>DateTimeKind.Utc.IndexOf(); // Index = 1</code>
        /// </example>
        /// <typeparam name="T"></typeparam>
        /// <param name="sender"></param>
        /// <returns></returns>
        internal static Int32 IndexOf<T>(this T sender) where T : struct, IComparable, IFormattable, IConvertible {

            if (!typeof(T).IsEnum) {
                throw new InvalidOperationException("T is not an enum type");
            }

            // Positions follow the order Enum.GetValues returns, which is by underlying value
            // rather than by declaration; the first equal entry wins.
            return System.Enum.GetValues(typeof(T)).Cast<T>().IndexOf(i => sender.Equals(i));
        }

        /// <summary>
        /// Parse enum from string
        /// </summary>
        internal static T Parse<T>(string value) where T : struct, IComparable, IFormattable, IConvertible
        {

            if (!typeof(T).IsEnum)
            {
                throw new InvalidOperationException("T is not an enum type");
            }

            // Enum.Parse is case-sensitive here, also accepts numeric text, and throws for names
            // it does not know.
            return (T)System.Enum.Parse(typeof(T), value);
        }

        internal static T[] GetValues<T>() where T : struct
        {
            return (T[])System.Enum.GetValues(typeof(T));
        }

        public static string[] GetNames<T>() where T : struct
        {
            return System.Enum.GetNames(typeof(T));
        }

        /// <summary>
        /// Position of the first item that matches, or -1.
        /// </summary>
        internal static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> match) {
            var i = 0;
            // Stops at the first match. With no match the whole sequence is walked and -1 is
            // returned.
            foreach (var item in source) {
                if (match(item)) return i;
                i++;
            }
            return -1;
        }

        internal static bool IsNullOrEmpty<T>(this IEnumerable<T> source) { return source == null || !source.Any(); }

        internal static string GetDescription<T>(this T item) where T : struct
        {
            var type = typeof(T);
            // GetOrAdd builds the descriptor table the first time a type is seen. A value missing
            // from the table, such as a combination of flags, falls back to ToString.
            if (_typeCache.GetOrAdd(type, GetDescriptors).TryGetValue(item as System.Enum, out var lambda))
                return lambda();

            return item.ToString();
        }

        private static Dictionary<Enum, Func<string>> GetDescriptors(Type type) {

            var dic = new Dictionary<Enum, Func<string>>();

            foreach(var x in Enum.GetValues(type))
            {
                var value = (System.Enum)x;

                var fi = type.GetField(value.ToString());
                if (fi != null)
                {
                    object[] attributes = fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                    if (attributes.Length > 0)
                    {
                        var attribute = (DescriptionAttribute)attributes[0];
                        if (!string.IsNullOrEmpty(attribute.Description))
                        {
                            // value and attribute are declared inside the loop body, so each
                            // lambda captures its own variables for that iteration.
                            dic[value] = () => attribute.Description;
                            continue;
                        }
                    }
                }

                // A value with no non-empty Description, or whose field lookup fails, uses its
                // name.
                dic[value] = () => value.ToString();
            }

            return dic;
        }
    }
}
