/*
 * Reads and writes per-user settings under HKEY_CURRENT_USER, in a key built once from the company
 * and title, with string and int overloads. Each call opens and disposes the key itself. Getters
 * return a default or false when the key or value is absent, and setters create the key when
 * needed.
 */
using System;
using Microsoft.Win32;

namespace GaldeDex {
    class RegistryUtils {

        /// <summary>
        /// Computed in the static initializer, so SystemInfo must be usable when this class is
        /// first touched.
        /// </summary>
        private static readonly string _AppKey = string.Format(@"Software\{0}\{1}", SystemInfo.Company, SystemInfo.Title);

        internal static string GetValue(string valueName, string defaultValue, bool throwOnException)
        {
            object value = defaultValue;

            using (var key = Registry.CurrentUser.OpenSubKey(_AppKey, RegistryKeyPermissionCheck.Default))
            {
                if (key != null) value = key.GetValue(valueName, defaultValue);
                else if (throwOnException) throw new SystemException("Not found the key : " + _AppKey.Replace(@"\", "$"));
            }
            // A value of another registry type, such as a DWORD, gives null here rather than
            // defaultValue.
            return value as string;
        }

        internal static int GetValue(string valueName, int defaultValue, bool throwOnException)
        {
            object value = defaultValue;

            using (var key = Registry.CurrentUser.OpenSubKey(_AppKey, RegistryKeyPermissionCheck.Default))
            {
                if (key != null) value = key.GetValue(valueName, defaultValue);
                else if (throwOnException) throw new SystemException("Not found the key : " + _AppKey.Replace(@"\", "$"));
            }
            // A stored string such as "5" is not an int, so the result is 0, not defaultValue.
            return value is int ? (int)value : 0;
        }

        internal static bool TryGetValue(string valueName, out string value)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(_AppKey, RegistryKeyPermissionCheck.Default))
            {
                if (key != null)
                {
                    var v = key.GetValue(valueName);
                    if (v != null)
                    {
                        value = v as string;
                        // Returns false for a value that exists but is not a string, leaving value
                        // null.
                        return value != null;
                    }
                }
            }
            value = null;
            return false;
        }

        internal static bool TryGetValue(string valueName, out int value)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(_AppKey, RegistryKeyPermissionCheck.Default))
            {
                if (key != null)
                {
                    var v = key.GetValue(valueName, null);
                    if (v != null)
                    {
                        if (v is int)
                        {
                            value = (int)v;
                            return true;
                        }
                    }
                }
            }
            value = 0;
            return false;
        }

        internal static void SetValue(string valueName, string value)
        {
            // CreateSubKey opens the key or creates it. SetValue picks the registry kind from the
            // value's type, so this overload stores a string and the int overload stores a DWORD.
            using (var key = Registry.CurrentUser.CreateSubKey(_AppKey))
                if (key != null)
                    key.SetValue(valueName, value);
        }
        internal static void SetValue(string valueName, int value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(_AppKey))
                if (key != null)
                    key.SetValue(valueName, value);
        }
    }
}
