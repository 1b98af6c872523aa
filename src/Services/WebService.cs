/*
 * Reads and writes competitions and grid files at the web service named by the Host setting,
 * sending the program's UserAgent with every request. Answers are JSON read with Json.NET: a list
 * is passed to a callback item by item, and a new record gives back an id. It listens to the
 * session service, so CanNewCompetition changes whenever IsLogined does. GetUrl is shared with the
 * other services to build their addresses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using GaldeDex.DataObjects.Json.Get;
using GaldeDex.Properties;

namespace GaldeDex.Services
{
    /// <summary>
    /// Reads competitions from the web service at the Host setting and puts competitions and grid
    /// files there. A failed request throws to the caller.
    /// </summary>
    internal sealed class WebService : BindableBase, IWebService
    {
        public const string ServiceName = "WebService";

        /// <summary>
        /// The assembly version follows the slash, e.g. GaldeDex/1.2.0.0.
        /// </summary>
        internal static readonly string UserAgent = "GaldeDex/" + typeof(WebService).Assembly.GetName().Version;

        private readonly ISessionService sessionService;

        public WebService(ISessionService sessionService)
        {
            this.sessionService = sessionService;
            Init();
        }

        private void Init()
        {
            sessionService.PropertyChanged += SessionService_PropertyChanged;
        }

        private void SessionService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // CanNewCompetition reads IsLogined, so this change is forwarded under its own name.
            if (e.PropertyName == sessionService.IsLoginedPropertyName)
                RaisePropertyChanged(() => CanNewCompetition);
        }

        /// <summary>
        /// Resolves path against the address of a setting (Host or WebSite).
        /// </summary>
        internal static string GetUrl(string address, string path)
        {
            // Relative resolution keeps the base path only up to its last slash: a base path /app/
            // with api/login gives /app/api/login, while /app without the slash gives /api/login.
            return new Uri(new Uri(address), path).ToString();
        }

        /// <summary>
        /// A competition is made on the web service by a logged-in user.
        /// </summary>
        public bool CanNewCompetition
        {
            get { return sessionService.IsLogined; }
        }

        public int GetCompetitions(Action<CompetitionObject> onGet)
        {
            try
            {
                string response;
                Request.GET(GetUrl(Settings.Default.Host, "api/competitions"), null, UserAgent, true, out response);

                var competitions = JsonConvert.DeserializeObject<List<CompetitionObject>>(response);
                // onGet is called for each competition in the answer's order before the count is
                // returned.
                competitions.ForEach(onGet);
                return competitions.Count;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public int GetData(long id, Action<CompetitionObject> onGet)
        {
            try
            {
                string response;
                Request.GET(GetUrl(Settings.Default.Host, "api/competitions/" + id), null, UserAgent, true, out response);

                onGet(JsonConvert.DeserializeObject<CompetitionObject>(response));
                // Always one, as this reads a single competition.
                return 1;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public long? PutData(DataObjects.Json.Put.CompetitionObject comp)
        {
            try
            {
                string response;
                Request.POST(GetUrl(Settings.Default.Host, "api/competitions"), JsonConvert.SerializeObject(comp).GetBytes(), null, UserAgent, true, out response);

                long id;
                // An answer such as "42" gives 42; any answer that is not a whole number gives
                // null.
                return long.TryParse(response, out id) ? (long?)id : null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Request.PostFile sends no parameters, so the ids go in the address.
        /// </summary>
        public long? PutGrid(string filePath, long? comp_id, long? discipline_id)
        {
            try
            {
                // A null id is formatted as empty text, e.g. comp_id=&discipline_id=5.
                var url = GetUrl(Settings.Default.Host, string.Format("api/grids?comp_id={0}&discipline_id={1}", comp_id, discipline_id));
                return Request.PostFile(filePath, url, null, "id");
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
