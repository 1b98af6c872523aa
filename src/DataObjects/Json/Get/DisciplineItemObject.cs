/*
 * Describes one discipline entry: its code, short and full names, display order and an inclusive
 * age range, filled from JSON through the key given in each JsonProperty. Values live in the
 * BindableBase store, and a setter raises PropertyChanged for bindings only when the new value
 * differs from the stored one.
 */
using System.Diagnostics;
using DevExpress.Mvvm;
using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Get
{
    /// <summary>
    /// Дисциплина
    /// </summary>
    [DebuggerDisplay("DisciplineItem Id={Id}, Name={Name}, Code={Code}, LegalName={LegalName}, ValueFrom={ValueFrom}, ValueTo={ValueTo}")]
    [JsonObject(MemberSerialization.OptIn)]
    public class DisciplineItemObject : BindableBase
    {
        #region Constructors

        public DisciplineItemObject()
        {
            // Properties start unset, so getters return null, or 0 for Ord, until the deserializer
            // or a caller assigns them.
            Init();
        }

        #endregion

        #region Protected                
        #endregion

        #region Public

        /// <summary>
        /// Код дисциплины
        /// </summary>
        [JsonProperty("code")]
        public string Code
        {
            get => GetProperty(() => Code);
            set => SetProperty(() => Code, value);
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
        /// Полное имя дисциплины
        /// </summary>
        [JsonProperty("legal_name")]
        public string LegalName
        {
            get => GetProperty(() => LegalName);
            set => SetProperty(() => LegalName, value);
        }

        /// <summary>
        /// Наименование дисциплины
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            get => GetProperty(() => Name);
            set => SetProperty(() => Name, value);
        }

        /// <summary>
        /// Порядок вывода
        /// </summary>
        [JsonProperty("ord")]
        public int Ord
        {
            // Not nullable, so an item without "ord" reads as 0 and cannot be told apart from one
            // sent with order 0.
            get => GetProperty(() => Ord);
            set => SetProperty(() => Ord, value);
        }

        /// <summary>
        /// Возраст от (включительно)
        /// </summary>
        [JsonProperty("valuefrom")]
        public int? ValueFrom
        {
            // Both bounds are inclusive, so ValueFrom 10 with ValueTo 12 covers ages 10, 11 and
            // 12. A null bound comes from a missing or null key.
            get => GetProperty(() => ValueFrom);
            set => SetProperty(() => ValueFrom, value);
        }

        /// <summary>
        /// Возраст до (включительно)
        /// </summary>
        [JsonProperty("valueto")]
        public int? ValueTo
        {
            get => GetProperty(() => ValueTo);
            set => SetProperty(() => ValueTo, value);
        }

        #endregion

        private void Init()
        {
        }
    }
}
