using Newtonsoft.Json;

namespace GaldeDex {
    static class ObjectUtils {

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
