/*
 * HTTP helpers over HttpWebRequest: GET and POST overloads that return the body as text, hand the
 * response stream to a callback, or post form, JSON, XML or file content. PostFile uploads a file
 * and pulls a numeric token out of a JSON reply, and form values pass through a local URL encoder
 * at the end of the class. Three overloads follow 301, 302 and 307 replies themselves by
 * rebuilding the request from the Location header. Most overloads report failure by returning
 * false unless throwOnError asks for the exception, and the text overloads then leave the
 * exception message in response.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace GaldeDex {

    static class Request {

        /// <summary>
        /// UTF-8 encoding, as used for every body this class builds from text.
        /// </summary>
        internal static byte[] GetBytes(this string value) { return Encoding.UTF8.GetBytes(value); }

        /// <exception cref="SystemException"/>
        /// <exception cref="UriFormatException"/>
        internal static bool GET(string url, IDictionary<string, string> parameters, string userAgent, bool throwOnError, out string response) {

            // Cleared first so that every exit path leaves either the body or an error message in
            // response.
            response = null;
            try {

                // Trimming removes stray whitespace. The Uri constructor still rejects relative or
                // scheme-less text with UriFormatException, which the first catch always rethrows,
                // regardless of throwOnError.
                var uri = new Uri(url.Trim());
                var req = (HttpWebRequest)WebRequest.Create(uri);

                while (req != null) {

                    req.Method = "GET";
                    req.UserAgent = userAgent;
                    req.KeepAlive = true;
                    // 600000 ms is a ten-minute timeout.
                    req.Timeout = 600000;
                    // Automatic redirects are off, so a 3xx reply comes back as a normal response
                    // and the loop can follow it itself.
                    req.AllowAutoRedirect = false;

                    using (var res = (HttpWebResponse)req.GetResponse()) {
                        // 301, 302 and 307 are followed. The next request is built from the
                        // Location header resolved against the current request URI, so relative
                        // locations work.
                        if (res.StatusCode == HttpStatusCode.Moved || res.StatusCode == HttpStatusCode.Redirect || res.StatusCode == HttpStatusCode.TemporaryRedirect) {
                            // A redirect without a Location header makes Trim throw
                            // NullReferenceException, which the SystemException handler catches.
                            req = (HttpWebRequest)WebRequest.Create(new Uri(req.RequestUri, res.Headers[HttpResponseHeader.Location].Trim()));
                            continue;
                        }

                        using (var t = res.GetResponseStream()) {
                            using (var r = new StreamReader(t)) {
                                response = r.ReadToEnd();
                            }
                        }

                        break;
                    }
                }
                // A successful request with an empty body still returns false.
                return !string.IsNullOrEmpty(response);
            }
            catch (UriFormatException ex) { response = ex.Message; throw; } // Some case : for start only with http://
            catch (SystemException ex) { response = ex.Message; if (throwOnError) throw; }
            catch (Exception ex) {
                // Reached only for exceptions outside SystemException. WebException for 4xx and
                // 5xx replies and timeouts, and IOException, both derive from SystemException and
                // are handled by the catch above.
                response = ex.Message;
                if (throwOnError) throw;
            }
            return false;
        }

        internal static bool GET(string url, IDictionary<string, string> parameters, string userAgent, bool throwOnError, Action<StreamReader> onRead) {

            try {

                while (true) {

                    // Each pass creates a new request from url, which must be absolute; a redirect
                    // updates url and loops again.
                    var req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                    req.Method = "GET";
                    req.UserAgent = userAgent;
                    req.KeepAlive = true;
                    req.Timeout = 600000;
                    req.AllowAutoRedirect = false;

                    using (var res = (HttpWebResponse)req.GetResponse()) {
                        if (res.StatusCode == HttpStatusCode.Moved || res.StatusCode == HttpStatusCode.Redirect || res.StatusCode == HttpStatusCode.TemporaryRedirect) {
                            var location = res.Headers["Location"];
                            // A redirect with no Location ends the loop, and the method returns
                            // false.
                            if (location == null) break;
                            // Resolves a relative Location against the current address, so a
                            // Location of /next stays on the same host and scheme.
                            url = new Uri(new Uri(url), location).AbsoluteUri;
                            continue;
                        }

                        using (var s = res.GetResponseStream()) {
                            using (var reader = new StreamReader(s)) {
                                // The reader is valid only inside onRead, and it and the response
                                // are disposed once the callback returns. An exception thrown by
                                // onRead is handled like a request failure.
                                onRead(reader);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception) { if (throwOnError) throw; }
            return false;
        }

        internal static bool POST(string url, IDictionary<string, string> parameters, byte[] postData, string userAgent, bool throwOnError) {

            // Builds &key=value pairs, URL-encoding each value but leaving keys as they are, then
            // appends postData.
            var sb = new StringBuilder();
            foreach (var key in parameters.Keys)
                sb.AppendFormat("&{0}={1}", key, UrlEncode(parameters[key]));

            // Each byte becomes the char with the same code, and GetBytes then re-encodes the
            // whole text as UTF-8. Bytes under 0x80 pass through unchanged, while 0xE9 becomes
            // U+00E9 and is sent as the two bytes C3 A9.
            for (var i = 0; i < postData.Length; i++)
                sb.Append(Convert.ToChar(postData[i]));

            // The reply body is read and discarded; only the success flag is returned.
            return POST(url, parameters, sb.ToString().GetBytes(), userAgent, throwOnError, out string response);
        }

        /// <exception cref="SystemException"/>
        /// <exception cref="UriFormatException"/>
        internal static bool POST(string url, IDictionary<string, string> parameters, byte[] postData, string userAgent, bool throwOnError, out string response) {

            response = null;
            try {

                // This overload leaves AllowAutoRedirect at its default, so the framework handles
                // redirects instead of a loop here.
                var req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                req.Method = "POST";
                req.UserAgent = userAgent;
                req.ContentType = "application/x-www-form-urlencoded";
                req.KeepAlive = true;
                req.Timeout = 600000;

                using (var writer = req.GetRequestStream()) {
                    writer.Write(postData, 0, postData.Length);
                    writer.Close();
                }

                using (var resp = (HttpWebResponse)req.GetResponse()) {
                    using (var stream = resp.GetResponseStream()) {
                        using (var sr = new StreamReader(stream)) {
                            response = sr.ReadToEnd();
                        }
                    }
                }

                return !string.IsNullOrEmpty(response);
            }
            catch (Exception ex) {
                response = ex.Message;
                if (throwOnError) throw;
            }
            return false;
        }

        internal static bool POST(string url, IDictionary<string, string> parameters, string userAgent, bool throwOnError, Action<StreamWriter> onWrite, Action<StreamReader> onRead, string contentType = "application/x-www-form-urlencoded") {

            try {

                while (true) {

                    // On a redirect the whole request is rebuilt, body included. onWrite is
                    // therefore called again for each hop and must be able to produce the same
                    // content more than once.
                    var req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                    req.Method = "POST";
                    req.UserAgent = userAgent;
                    req.ContentType = contentType;
                    req.KeepAlive = true;
                    req.Timeout = 600000;
                    req.AllowAutoRedirect = false;

                    // StreamWriter encodes text as UTF-8, and Flush pushes buffered text into the
                    // request stream before it closes.
                    using (var writer = new StreamWriter(req.GetRequestStream())) {
                        onWrite(writer);
                        writer.Flush();
                    }

                    using (var resp = (HttpWebResponse)req.GetResponse()) {
                        if (resp.StatusCode == HttpStatusCode.Moved || resp.StatusCode == HttpStatusCode.Redirect || resp.StatusCode == HttpStatusCode.TemporaryRedirect) {
                            var location = resp.Headers[HttpResponseHeader.Location];
                            // A missing Location stops the loop, and the call returns false.
                            if(location == null) break;
                            url = new Uri(new Uri(url), location).AbsoluteUri;
                            continue;
                        }

                        using (var stream = resp.GetResponseStream())
                        using (var sr = new StreamReader(stream))
                            onRead(sr);
                    }
                    // Reached only after a non-redirect response has been handed to onRead.
                    return true;
                }
            }
            catch (Exception)
            {
                if (throwOnError)
                    throw;
            }
            return false;
        }

        internal static bool POST(string url, IDictionary<string, string> parameters, string userAgent, bool throwOnError, byte[] postData, Action<StreamReader> onRead, string contentType = "application/x-www-form-urlencoded") {

            try {

                var req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                req.Method = "POST";
                req.UserAgent = userAgent;
                req.KeepAlive = true;
                req.Timeout = 600000;

                // Sent as UTF-8 XML. postData is written exactly as given, so it must already be
                // in that encoding.
                req.ContentType = "text/xml; charset=utf-8";

                // Compressed replies are decompressed before onRead sees them.
                req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                using (Stream writer = req.GetRequestStream()) {
                    writer.Write(postData, 0, postData.Length);
                }

                using (var resp = (HttpWebResponse)req.GetResponse()) {
                    using (var stream = resp.GetResponseStream()) {
                        using (var sr = new StreamReader(stream)) {
                            onRead(sr);
                        }
                    }
                }
                return true;
            }
            catch (Exception) { if (throwOnError) throw; }
            return false;
        }

        internal static bool POST(string url, IDictionary<string, string> parameters, string userAgent, bool throwOnError, string filePath, Action<StreamReader> onRead) {

            try {

                var req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                req.Method = "POST";
                req.UserAgent = userAgent;
                req.KeepAlive = true;
                req.Timeout = 600000;

                req.ContentType = "application/x-www-form-urlencoded";

                req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                using (Stream writer = req.GetRequestStream()) {
                    // StreamReader detects the file's encoding from a byte order mark, defaulting
                    // to UTF-8, and the text is then re-encoded as UTF-8. The whole file is held
                    // in memory, both as text and as bytes.
                    using (var reader = new StreamReader(filePath)) {
                        var content = reader.ReadToEnd().GetBytes();
                        writer.Write(content, 0, content.Length);
                    }
                }

                using (var resp = (HttpWebResponse)req.GetResponse()) {
                    using (var stream = resp.GetResponseStream()) {
                        using (var sr = new StreamReader(stream)) {
                            onRead(sr);
                        }
                    }
                }
                return true;
            }
            catch (Exception) { if (throwOnError) throw; }
            return false;
        }

        internal static bool POST(string url, IDictionary<string, string> parameters, string userAgent, bool throwOnError, out string response)
        {
            response = null;

            try
            {
                // This setting applies to the whole process. Turning off the Expect: 100-continue
                // handshake affects every later request managed by ServicePointManager, not only
                // this one.
                ServicePointManager.Expect100Continue = false;
                var request = (HttpWebRequest)WebRequest.Create(url);

                // Set Method to POST so we can Post FormValues and not the QueryString
                request.Method = "POST";

                request.ContentType = "application/x-www-form-urlencoded";
                request.UserAgent = userAgent;

                string any_requete = String.Empty; 

                // Same body shape as the byte overload: each pair is prefixed with &, so the body
                // starts with &.
                foreach (var _entry in parameters)
                    any_requete += "&" + _entry.Key + "=" + UrlEncode(_entry.Value);

                // response briefly holds the request body. It is replaced by the reply, or by the
                // error message if anything fails.
                response = any_requete;

                var postData = new UTF8Encoding().GetBytes(response);

                using (var writer = request.GetRequestStream())
                    writer.Write(postData, 0, postData.Length);

                using (var resp = (HttpWebResponse)request.GetResponse())
                    using (var stream = resp.GetResponseStream())
                        using (var sr = new StreamReader(stream)) 
                            response = sr.ReadToEnd();

                return !string.IsNullOrEmpty(response);
            }
            catch (Exception ex)
            {
                response = ex.Message;
                if (throwOnError)
                    throw;
            }
            return false;
        }

        internal static bool POST(string url, byte[] postData, IDictionary<string, string> parameters, string userAgent, bool throwOnError, out string response)
        {
            response = null;

            try
            {
                var req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                req.Method = "POST";
                req.UserAgent = userAgent;

                // postData is sent unchanged as JSON, and no parameters are added to it.
                req.ContentType = "application/json";

                using (var requestStream = req.GetRequestStream())
                    requestStream.Write(postData, 0, postData.Length);

                using (var resp = (HttpWebResponse)req.GetResponse())
                    using (var stream = resp.GetResponseStream())
                        using (var sr = new StreamReader(stream))
                            response = sr.ReadToEnd();

                return !string.IsNullOrEmpty(response);
            }
            catch (Exception ex)
            {
                response = ex.Message;
                if (throwOnError)
                    throw;
            }
            return false;
        }

        /// <param name="filePath">Fichier à envoyer (ie: C:\devs\TextFile.txt)</param>
        /// <param name="url">Url de connexion</param>
        /// <param name="parameters">Parametres et valeurs d'envoi du post</param>
        /// <param name="json_field">Element voulu de la réponse</param>
        /// <returns>Retourne le token de fichier voulu</returns>
        public static long? PostFile(string filePath, string url, IDictionary<string, string> parameters, string json_field) {
            try {
                var sb = new StringBuilder();

                // userAgent is null and throwOnError is true, so any failure, including a bad URL
                // or an error reply, ends in the catch below. The file is read afresh on each call
                // and written straight to the underlying stream, bypassing the StreamWriter's
                // buffer; on a redirect it is read and sent again.
                if (POST(url, parameters, null, true, writer => writer.BaseStream.Write(File.ReadAllBytes(filePath)), reader => sb.Append(reader.ReadToEnd()))) {
                    if (string.IsNullOrEmpty(json_field)) return null;

                    long result;
                    // The reply is a JSON object; json_field names the element that holds the token.
                    bool convert_success = Int64.TryParse((string)JObject.Parse(sb.ToString())[json_field], out result);
                    // A missing field converts to null and a non-numeric one fails TryParse, so
                    // both give null, as does an empty json_field after a successful post.
                    return convert_success ? (long?)result : null;
                }
            }
            catch (Exception ex) { ShowError(ex); }

            return null;
        }

        /// <summary>
        /// Kept apart so that PostFile runs where no window can be shown until a failure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowError(Exception ex) {
            // Shows the message and stack trace in a message box titled with the exception's type
            // name, after which PostFile returns null.
            MessageBox.Show(string.Concat(ex.Message, Environment.NewLine, ex.StackTrace), ex.GetType().Name);
        }

        #region HttpUtility

        /// <summary>
        /// Encodes the text as UTF-8 bytes, percent-escapes them, and reads the result back as
        /// ASCII. That read-back is exact because every byte of the output is ASCII.
        /// </summary>
        private static string UrlEncode(string str) {
            // http://referencesource.microsoft.com/#System.Web/HttpUtility.cs,3adf65c47eb275f1
            return UrlEncode(str, Encoding.UTF8);
        }

        private static string UrlEncode(string str, Encoding e) {
            // A null value stays null, and both AppendFormat and + concatenation then write
            // nothing after the =.
            if (str == null) return null;
            return Encoding.ASCII.GetString(UrlEncodeToBytes(str, e));
        }

        private static byte[] UrlEncodeToBytes(string str, Encoding e) {
            // http://referencesource.microsoft.com/#System.Web/HttpUtility.cs,dc26c168bb8d86f4
            if (str == null) return null;
            var bytes = e.GetBytes(str);
            return UrlEncodeBytesToBytesInternal(bytes, 0, bytes.Length, false);
        }

        private static byte[] UrlEncodeBytesToBytesInternal(byte[] bytes, int offset, int count, bool alwaysCreateReturnValue) {
            // http://referencesource.microsoft.com/#System.Web/HttpUtility.cs,2db516d5878620f3
            var cSpaces = 0;
            // Works in two passes. The first counts the bytes that need escaping so the output can
            // be sized exactly; if there are none, the input array itself is returned, not a copy.
            var cUnsafe = 0;

            // count them first
            for (var i = 0; i < count; i++) {
                // Bytes are compared as chars, so any byte of 0x80 or above falls outside IsSafe's
                // ranges and is escaped.
                var ch = (char)bytes[offset + i];

                // Spaces and unsafe bytes are counted separately, but each adds two bytes. IsSafe
                // rejects a space, so it becomes %20 in the second pass: "a b" sizes to 3 + 2 = 5
                // bytes and yields a%20b.
                if (ch == ' ') cSpaces++;
                else if (!IsSafe(ch)) cUnsafe++;
            }

            // nothing to expand?
            if (!alwaysCreateReturnValue && cSpaces == 0 && cUnsafe == 0) return bytes;

            // expand not 'safe' characters into %XX
            var expandedBytes = new byte[count + (cUnsafe + cSpaces) * 2];
            var pos = 0;

            for (var i = 0; i < count; i++) {
                var b = bytes[offset + i];
                var ch = (char)b;

                if (IsSafe(ch)) expandedBytes[pos++] = b;
                else {
                    expandedBytes[pos++] = (byte)'%';
                    // Writes the high nibble, then the low nibble, as uppercase hex. 0xC3 gives C
                    // and 3, so é, which is C3 A9 in UTF-8, becomes %C3%A9.
                    expandedBytes[pos++] = (byte)IntToHex((b >> 4) & 0xf);
                    expandedBytes[pos++] = (byte)IntToHex(b & 0x0f);
                }
            }
            return expandedBytes;
        }

        /// <summary>
        /// n must be 0 to 15; both callers mask with 0xf.
        /// </summary>
        private static char IntToHex(int n) {
            // http://referencesource.microsoft.com/#System.Web/HttpUtility.cs,f7cb02797c1f1291
            return "0123456789ABCDEF"[n];
        }

        /// <summary>
        /// Only ASCII letters, digits, '-' and '_' pass unescaped, so '.', '~', '*' and space are
        /// all escaped.
        /// </summary>
        private static bool IsSafe(char ch) {
            // http://referencesource.microsoft.com/#System.Web/HttpUtility.cs,0617fc4f2de7c0e4
            if (ch >= 'a' && ch <= 'z' || ch >= 'A' && ch <= 'Z' || ch >= '0' && ch <= '9') return true;
            switch (ch) {
                case '-':
                case '_':
                    return true;
            }
            return false;
        }

        #endregion
    }
}
