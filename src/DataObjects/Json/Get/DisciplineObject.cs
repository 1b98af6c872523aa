using System.Diagnostics;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GaldeDex.DataObjects.Json.Get
{
    /// <summary>
    /// Дисциплина
    /// </summary>
    [DebuggerDisplay("Discipline Id={Id}, AgeCat={AgeCat}, Sex={Sex}, Items={Items.Count}")]
    [JsonObject(MemberSerialization.OptIn)]
    public class DisciplineObject : BindableBase
    {
        #region .ctor

        /// <summary>
        /// Items is not created here, so it stays null unless the payload has an "items" array. The
        /// DebuggerDisplay Items.Count then shows an evaluation error rather than a number.
        /// </summary>
        public DisciplineObject()
        {
            Init();
        }

        #endregion

        #region Protected                
        #endregion

        #region Public

        /// <summary>
        /// Возрастная категория
        /// </summary>
        [JsonProperty("age_cat_id")]
        public long? AgeCat
        {
            // The key is "age_cat_id": this holds the category id, not an age.
            get => GetProperty(() => AgeCat);
            set => SetProperty(() => AgeCat, value);
        }

        /// <summary>
        /// Группа
        /// </summary>
        [JsonProperty("disipl_group_id")]
        public long? DisciplineGroup
        {
            // The key is spelled "disipl_group_id" in the payload. Keep the string as is even if
            // the property is renamed.
            get => GetProperty(() => DisciplineGroup);
            set => SetProperty(() => DisciplineGroup, value);
        }

        /// <summary>
        /// Уникальный Id дисциплины
        /// </summary>
        [JsonProperty("id")]
        public long? Id
        {
            get => GetProperty(() => Id);
            set => SetProperty(() => Id, value);
        }

        /// <summary>
        /// Является ли дисциплина официальной (true - официальная | false - только для регионов)
        /// </summary>
        [JsonProperty("is_official")]
        public bool IsOfficial
        {
            // A missing "is_official" key leaves this false, so the discipline is treated as
            // regional-only.
            get => GetProperty(() => IsOfficial);
            set => SetProperty(() => IsOfficial, value);
        }

        /// <summary>
        /// Список допустимых дисциплин с запросами в одной категории
        /// </summary>
        [JsonProperty("items")]
        public List<DisciplineItemObject> Items
        {
            // The list is replaced as a whole through SetProperty, so a change notification fires
            // only on reassignment, not on Add or Remove.
            get => GetProperty(() => Items);
            set => SetProperty(() => Items, value);
        }

        /// <summary>
        /// Пол
        /// </summary>
        [JsonProperty("sex")]
        public string Sex
        {
            get => GetProperty(() => Sex);
            set => SetProperty(() => Sex, value);
        }

        /// <summary>
        /// Максимально возможное число спортсменов в командном зачете
        /// </summary>
        [JsonProperty("athletes_count")]
        public int SportsmanCount
        {
            // An absent "athletes_count" yields 0, and an explicit null makes deserialization
            // throw.
            get => GetProperty(() => SportsmanCount);
            set => SetProperty(() => SportsmanCount, value);
        }        
        #endregion

        private void Init()
        {
        }
    }
}
