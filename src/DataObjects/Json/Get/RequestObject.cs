/*
 * Represents one request read from JSON, with its id, name and optional lists of athletes and
 * teams. Newtonsoft.Json maps only the JsonProperty members, building SportsmanObject items from
 * the "athletes" array and TeamObject items from "teams". All values sit in the BindableBase
 * store, so bindings see changes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using DevExpress.Mvvm;
using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Get
{
    /// <summary>
    /// Заявка
    /// </summary>
    [DebuggerDisplay("Request Id={Id}, Name={Name}, " +
        "Sportsmans={Sportsmans.Count}")]
    [JsonObject(MemberSerialization.OptIn)]
    public class RequestObject : BindableBase
    {
        #region .ctors

        public RequestObject()
        {
            Init();
        }
        #endregion

        #region Props

        #region [+][public][prop] long? Id
        [JsonProperty("id")]
        public long? Id
        {
            get => GetProperty(() => Id);
            set => SetProperty(() => Id, value);
        }
        #endregion
        #region [+][public][prop] string Name    
        [JsonProperty("name")]
        public string Name
        {
            get => GetProperty(() => Name);
            set => SetProperty(() => Name, value);
        }
        #endregion
        #region [+][public][prop] List<SportsmanObject> Sportsmans    
        /// <summary>
        /// Спортсмены в заявке (может не быть)
        /// </summary>
        [JsonProperty("athletes")]
        public List<SportsmanObject> Sportsmans
        {
            // Null when "athletes" is missing from the JSON, so callers must test for null before
            // counting or iterating.
            get => GetProperty(() => Sportsmans);
            set => SetProperty(() => Sportsmans, value);
        }
        #endregion
        
        #region [+][public][prop] List<TeamObject> Teams    
        /// <summary>
        /// Команды в заявке (может не быть)
        /// </summary>
        [JsonProperty("teams")]
        public List<TeamObject> Teams
        {
            // Replacing the list raises PropertyChanged, but adding to or removing from the
            // existing List raises nothing, since List has no change events.
            get => GetProperty(() => Teams);
            set => SetProperty(() => Teams, value);
        }
        #endregion
                                
        #endregion

        void Init()
        {            
        }

    }
}
