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
        /// The loaded list is not stored, so Sports stays null after this call.
        /// </summary>
        internal void LoadFromFile(string filePath)
        {
            var obj = GaldeDex.Helpers.JsonUtils.ReadJson<List<ActivityItem>>(System.IO.File.OpenRead(filePath)).FirstOrDefault();
        }
    }
}
