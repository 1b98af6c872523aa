/*
 * Lazily reads JSON values written one after another, yielding one TResult per top-level value as
 * the caller enumerates.
 */
using Newtonsoft.Json;
using System.IO;
using System.Collections.Generic;

namespace GaldeDex.Helpers
{
    static class JsonUtils
    {
        public static IEnumerable<TResult> ReadJson<TResult>(Stream stream)
        {
            var serializer = new JsonSerializer();
            using (StreamReader reader = new StreamReader(stream))
            using (JsonTextReader jsonReader = new JsonTextReader(reader))
            {
                jsonReader.SupportMultipleContent = true;

                // Read moves onto the next value's start, and Deserialize consumes it through its
                // end token.
                while (jsonReader.Read())
                {
                    yield return serializer.Deserialize<TResult>(jsonReader);
                }
            }
        }

        public static IEnumerable<TResult> ReadJson<TResult>(StreamReader reader)
        {
            // Disposing the JsonTextReader also closes the caller's StreamReader, since CloseInput
            // defaults to true.
            using (JsonTextReader jsonReader = new JsonTextReader(reader))
            {
                jsonReader.SupportMultipleContent = true;
                var serializer = new JsonSerializer();

                while (jsonReader.Read())
                {
                    yield return serializer.Deserialize<TResult>(jsonReader);
                }
            }
        }
    }
}
