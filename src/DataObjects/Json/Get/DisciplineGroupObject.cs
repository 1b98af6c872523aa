/*
 * Holds one discipline group as read from JSON. Newtonsoft.Json fills only the members tagged with
 * JsonProperty, matching the "id", "name" and "activity_id" keys. Each property keeps its value in
 * the BindableBase property store, so bound views get change notifications.
 */
using System.Diagnostics;
using DevExpress.Mvvm;
using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Get
{
    /// <summary>
    /// Группа Дисциплин
    /// </summary>
    [DebuggerDisplay("DisciplineGroup Id={Id}, Name={Name}, ActivityId={ActivityId}")]
    [JsonObject(MemberSerialization.OptIn)]
    public class DisciplineGroupObject : BindableBase
    {
        #region Constructors

        public DisciplineGroupObject()
        {
            Init();
        }

        #endregion

        #region Protected                
        #endregion

        #region Public

        /// <summary>
        /// Вид спорта
        /// </summary>
        [JsonProperty("activity_id")]
        public long? ActivityId
        {
            // Nullable, so a missing or null "activity_id" stays null rather than becoming 0.
            get => GetProperty(() => ActivityId);
            set => SetProperty(() => ActivityId, value);
        }

        /// <summary>
        /// Уникальный Id группы дисциплин
        /// </summary>
        [JsonProperty("id")]
        public long? Id
        {
            get => GetProperty(() => Id);
            set => SetProperty(() => Id, value);
        }

        [JsonProperty("name")]
        public string Name
        {
            // Reads null until "name" is present in the JSON or a caller sets it.
            get => GetProperty(() => Name);
            set => SetProperty(() => Name, value);
        }

        #endregion

        private void Init()
        {}
    }
}
