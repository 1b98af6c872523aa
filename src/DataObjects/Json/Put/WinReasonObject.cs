/*
 * Holds a win reason's full and short names as a JSON put payload. The internal constructor first
 * runs the empty Init through the parameterless constructor and then copies both names from the
 * model via Assign.
 */
namespace GaldeDex.DataObjects.Json.Put
{
    using Newtonsoft.Json;

    using GaldeDex.DataObjects.Model;

    [JsonObject(MemberSerialization.OptOut)]    
    public class WinReasonObject : PutObject
    {
        public WinReasonObject()
        {
            this.Init();
        }

        internal WinReasonObject(IWinReasonModel model)
            : this()
        {
            this.Assign(model);
        }

        private void Init()
        {
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("shortname")]
        public string ShortName { get; set; }

        internal void Assign(IWinReasonModel model)
        {
            this.Name = model.Name;
            this.ShortName = model.ShortName;
        }
    }
}
