/*
 * Reads sports and their activities from a JSON file into a list of sport items exposed through
 * Sports, which stays null until LoadFromFile runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Concurrent;

namespace GaldeDex.Data.Model
{
    internal sealed class ActivitiesModel
    {
        internal ActivitiesModel()
        {
        }
        

        private List<ISportItem> sports;


        internal List<ISportItem> Sports
        {
            get { return this.sports; }
            private set { this.sports = value; }
        }


        /// <summary>
        /// Each root value of the file is one sport with its activities.
        /// </summary>
        internal void LoadFromFile(string filePath)
        {
            // Each load replaces the list, so a second call drops the sports read earlier instead
            // of adding to them.
            Sports = new List<ISportItem>();
            foreach (var obj in GaldeDex.Helpers.JsonUtils.ReadJson<Newtonsoft.Json.Linq.JObject>(System.IO.File.OpenRead(filePath)))
                Sports.Add(new SportItem { ID = (ulong)obj["ID"], Name = (string)obj["Name"], Activities = obj["Activities"].ToObject<List<ActivityItem>>().ToList<IActivityItem>() });
        }
    }
}
