using System.Collections.Generic;
using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Put
{
    /// <summary>
    /// A discipline of the competition as the site takes it: its id and the sexes and ages it is
    /// open to, under the names the server expects.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SportDisciplineObject
    {
        public SportDisciplineObject()
        {
            sex = new List<int?>();
            ages = new List<long?>();
        }

        [JsonProperty]
        public long? disziplin_id { get; set; }

        [JsonProperty]
        public List<int?> sex { get; set; }

        [JsonProperty]
        public List<long?> ages { get; set; }
    }
}
