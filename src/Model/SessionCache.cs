/*
 * Reads the session's values from one shared slot that holds either a JObject or any object
 * Json.NET can convert into one. Each property converts the slot anew, so a value put into Data[0]
 * is seen at once, and Clear drops it for every reader.
 */
using System;
using Newtonsoft.Json.Linq;

namespace GaldeDex.Model
{
    /// <summary>
    /// The shared store behind SessionModel: slot zero of Data holds the session's JSON data
    /// (user, expiry and settings by section and name).
    /// </summary>
    internal static class SessionCache
    {
        internal static readonly object[] Data = new object[1];

        static JObject Json
        {
            get { return Data[0] == null ? null : Data[0] as JObject ?? JObject.FromObject(Data[0]); }
        }

        internal static string Expires { get { return (string)Json?["expires"]; } }

        internal static string User { get { return (string)Json?["user"]; } }

        internal static string UserID { get { return (string)Json?["user_id"]; } }

        internal static bool IsExpiredOrEmpty
        {
            get
            {
                DateTime expires;
                // An empty slot counts as expired, but an expiry that is missing or does not parse
                // counts as not expired, so such a session never runs out.
                return Json == null || (DateTime.TryParse(Expires, out expires) && expires < DateTime.Now);
            }
        }

        internal static void Clear()
        {
            Data[0] = null;
        }

        internal static string GetValue(string section, string name)
        {
            return (string)Json?[section]?[name];
        }

        internal static T GetValue<T>(string section, string name)
        {
            var value = Json?[section]?[name];
            // A missing section or name gives default(T), such as false or 0, rather than an
            // error.
            return value == null ? default(T) : value.ToObject<T>();
        }
    }
}
