using System;
using System.Globalization;
using Newtonsoft.Json;

namespace GaldeDex {
    static class ObjectUtils {

        /// <summary>
        /// Converts a value read from the database to T; a Guid may come as text or as 16 bytes.
        /// </summary>
        internal static T Convert2<T>(this object value) {
            if (value is T) return (T)value;
            if (typeof(T) == typeof(Guid)) return (T)(object)(value is byte[] ? new Guid((byte[])value) : Guid.Parse(value.ToString()));
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static T CloneJson<T>(this T source) {
            // Don't serialize a null object, simply return the default for that object
            if (ReferenceEquals(source, null)) return default(T);

            // Auto type names let the copy keep derived runtime types held in base-typed members.
            var serializeSettings = new JsonSerializerSettings { Formatting = Formatting.Indented, TypeNameHandling = TypeNameHandling.Auto };
            var serialized = JsonConvert.SerializeObject(source, serializeSettings);

            // Replace builds fresh collections instead of adding to ones the constructor already
            // filled, which would duplicate items.
            var deserializeSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace, TypeNameHandling = TypeNameHandling.Auto };
            return JsonConvert.DeserializeObject<T>(serialized, deserializeSettings);
        }
    }
}
