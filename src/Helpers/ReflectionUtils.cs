/*
 * Removes every handler from an event by nulling the field named like it, searched on the type and
 * its base types.
 */
using System;
using System.Reflection;

namespace GaldeDex.Helpers
{
    public static class ReflectionUtils
    {
        public static void ClearEventInvocations(this object obj, string eventName)
        {
            // Any failure is swallowed, and an event without such a field is left as it is.
            try
            {
                var fi = obj.GetType().GetEventField(eventName);
                fi?.SetValue(obj, null);
            }
            catch { }
        }

        static FieldInfo GetEventField(this Type type, string eventName)
        {
            try
            {
                FieldInfo field = null;
                // Walks up the base types because GetField does not return private fields declared
                // in a base class.
                for (; type != null; type = type.BaseType)
                    if ((field = type.GetField(eventName, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField)) != null)
                        break;
                return field;
            }
            catch { throw; }
        }
    }
}
