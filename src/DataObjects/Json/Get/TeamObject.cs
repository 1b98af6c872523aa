/*
 * Defines bindable data objects that Json.NET fills from JSON for teams, activities, age groups,
 * competitions and their lookup dictionaries, plus a date range that builds its own display title.
 * Every property stores its value through DevExpress BindableBase GetProperty/SetProperty, so any
 * assignment that changes a value raises PropertyChanged, including assignments made during
 * deserialization. Opt-in serialization means only members marked with JsonProperty map to JSON
 * keys; the other members are client-side state. A competition nests a DictionaryObject of lookup
 * lists and a list of requests, and it recomputes its Desc text whenever its Level changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using GaldeDex.DataObjects.Json.Get;
using GaldeDex.DataObjects.Model;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace GaldeDex.DataObjects.Json.Get
{
    /// <summary>
    /// Opt-in serialization maps only the members marked JsonProperty, and the JSON key can differ
    /// from the property name, e.g. sport_discipl_id for SportDisciplineId.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    [DebuggerDisplay("Team Id={Id}, Name={Name}, SportDisciplineId={SportDisciplineId}")]
    public class TeamObject : BindableBase
    {
        public TeamObject()
            : base()
        {
            Init();
        }

        private void Init()
        {
        }

        #region Properties
        [JsonProperty("id")]
        public long? Id
        {
            // GetProperty reads the value stored under the name taken from the lambda, and returns
            // the type's default (null here) until a value is set.
            get { return GetProperty<long?>(() => Id); }
            // SetProperty stores the value and raises PropertyChanged only when the new value
            // differs from the stored one.
            set { SetProperty<long?>(() => Id, value); }
        }
        [JsonProperty("name")]
        public string Name
        {
            get { return GetProperty<string>(() => Name); }
            set { SetProperty<string>(() => Name, value); }
        }
        [JsonProperty("sport_discipl_id")]
        public long? SportDisciplineId
        {
            get { return GetProperty<long?>(() => SportDisciplineId); }
            set { SetProperty<long?>(() => SportDisciplineId, value); }
        }
        #endregion
    }
    [DebuggerDisplay("Activity Id={Id}, Name={Name}")]
    [JsonObject(MemberSerialization.OptIn)]
    public class ActivityObject : BindableBase
    {
        public ActivityObject()
            : base()
        {
            Init();
        }

        private void Init()
        {
        }

        #region Properties
        [JsonProperty("id")]
        public long? Id
        {
            get { return GetProperty<long?>(() => Id); }
            set { SetProperty<long?>(() => Id, value); }
        }
        [JsonProperty("name")]
        public string Name
        {
            get { return GetProperty<string>(() => Name); }
            set { SetProperty<string>(() => Name, value); }
        }
        #endregion
    }
    [JsonObject(MemberSerialization.OptIn)]
    [DebuggerDisplay("Age Id={Id}, Name={Name}, AgeFrom={AgeFrom}, AgeTo={AgeTo}")]
    public class AgeObject : BindableBase
    {
        public AgeObject()
            : base()
        {
            Init();
        }

        private void Init()
        {
        }

        #region Properties
        /// <summary>
        /// AgeFrom and AgeTo are nullable, so a missing or null bound in the JSON stays null rather
        /// than becoming zero.
        /// </summary>
        [JsonProperty("agefrom")]
        public int? AgeFrom
        {
            get { return GetProperty<int?>(() => AgeFrom); }
            set { SetProperty<int?>(() => AgeFrom, value); }
        }
        [JsonProperty("ageto")]
        public int? AgeTo
        {
            get { return GetProperty<int?>(() => AgeTo); }
            set { SetProperty<int?>(() => AgeTo, value); }
        }
        [JsonProperty("id")]
        public long? Id
        {
            get { return GetProperty<long?>(() => Id); }
            set { SetProperty<long?>(() => Id, value); }
        }
        [JsonProperty("name")]
        public string Name
        {
            get { return GetProperty<string>(() => Name); }
            set { SetProperty<string>(() => Name, value); }
        }
        #endregion
    }
    [JsonObject(MemberSerialization.OptIn)]
    [DebuggerDisplay("Competition Id={Id}, Name={Name}, DateFrom={DateFrom}, DateTo={DateTo}, Location={Location}, Level={Level}")]
    public class CompetitionObject : BindableBase
    {
        public CompetitionObject()
            : base()
        {
            Init();
        }

        private void Init()
        {
            // Subscribing to its own PropertyChanged makes Desc follow Level however Level is set,
            // including by Json.NET during deserialization. Setting Desc raises a change for Desc,
            // which this handler ignores, so there is no loop.
            PropertyChanged += (s, e) =>
            {
                // Compares the changed property's name with the name of Level, so changes to any
                // other property are skipped.
                if (ExpressionUtils.GetPropertyName<CompetitionObject>(p => p.Level) == e.PropertyName)
                    OnLevelChanged();
            };
        }

        #region Properties
        [JsonProperty("datefrom")]
        public DateTime? DateFrom
        {
            get { return GetProperty<DateTime?>(() => DateFrom); }
            set { SetProperty<DateTime?>(() => DateFrom, value); }
        }
        [JsonProperty("dateto")]
        public DateTime? DateTo
        {
            get { return GetProperty<DateTime?>(() => DateTo); }
            set { SetProperty<DateTime?>(() => DateTo, value); }
        }
        /// <summary>
        /// Nested object that holds this competition's lookup lists of activities, ages, discipline
        /// groups and disciplines.
        /// </summary>
        [JsonProperty("dictionaries")]
        public DictionaryObject Dictionaries
        {
            get { return GetProperty<DictionaryObject>(() => Dictionaries); }
            set { SetProperty<DictionaryObject>(() => Dictionaries, value); }
        }
        [JsonProperty("id")]
        public long? Id
        {
            get { return GetProperty<long?>(() => Id); }
            set { SetProperty<long?>(() => Id, value); }
        }
        /// <summary>
        /// Read from the JSON key competitiontype. Every assignment that changes it recomputes Desc
        /// through the handler registered in Init.
        /// </summary>
        [JsonProperty("competitiontype")]
        public CompetitionType Level
        {
            get { return GetProperty<CompetitionType>(() => Level); }
            set { SetProperty<CompetitionType>(() => Level, value); }
        }
        [JsonProperty("place")]
        public string Location
        {
            get { return GetProperty<string>(() => Location); }
            set { SetProperty<string>(() => Location, value); }
        }
        [JsonProperty("name")]
        public string Name
        {
            get { return GetProperty<string>(() => Name); }
            set { SetProperty<string>(() => Name, value); }
        }
        /// <summary>
        /// RequestCount and SportsmanCount come as separate JSON values and are not derived from
        /// the Requests list.
        /// </summary>
        [JsonProperty("request_count")]
        public int? RequestCount
        {
            get { return GetProperty<int?>(() => RequestCount); }
            set { SetProperty<int?>(() => RequestCount, value); }
        }
        [JsonProperty("requests")]
        public List<RequestObject> Requests
        {
            get { return GetProperty<List<RequestObject>>(() => Requests); }
            set { SetProperty<List<RequestObject>>(() => Requests, value); }
        }
        [JsonProperty("athletes_count")]
        public int? SportsmanCount
        {
            get { return GetProperty<int?>(() => SportsmanCount); }
            set { SetProperty<int?>(() => SportsmanCount, value); }
        }
        #endregion

        /// <summary>
        /// Has no JsonProperty, so under opt-in serialization it is neither read from nor written
        /// to JSON and stays null until code assigns it.
        /// </summary>
        public IDateRange Dates
        {
            get { return GetProperty<IDateRange>(() => Dates); }
            set { SetProperty<IDateRange>(() => Dates, value); }
        }

        /// <summary>
        /// Also not serialized; it holds the translated Level description that OnLevelChanged sets.
        /// </summary>
        public string Desc
        {
            get { return GetProperty<string>(() => Desc); }
            set { SetProperty<string>(() => Desc, value); }
        }

        private void OnLevelChanged()
        {
            Desc = GetDescription();
        }

        /// <summary>
        /// The level's description is translated whole.
        /// </summary>
        private string GetDescription()
        {
            // Level holds one value, so its description is translated whole.
            var levelArgs = new[] { Level.GetDescription() };
            var levelArgsLen = levelArgs.Length;
            // The array built above has one element, so levelArgsLen is 1 and the first branch
            // returns ToStringT of that description. The join branch would convert each part and
            // join them with spaces.
            return 1 == levelArgsLen
                ? levelArgs[0].ToStringT()
                : string.Join(" ", levelArgs.Select(arg => arg.ToStringT()).ToArray());
        }
    }
    /// <summary>
    /// Bindable date range whose Title is rebuilt from DateFrom and DateTo whenever either of them
    /// changes.
    /// </summary>
    internal class DateRange : BindableBase, IDateRange, IComparable
    {
        public DateRange()
            : base()
        {
            
        }

        #region Properties

        public DateTime? DateFrom
        {
            get { return GetProperty<DateTime?>(() => DateFrom); }
            // This SetProperty overload calls OnDatesChanged after it stores a changed value, so
            // assigning the same value again leaves Title alone.
            set { SetProperty<DateTime?>(() => DateFrom, value, OnDatesChanged); }
        }

        public DateTime? DateTo
        {
            get { return GetProperty<DateTime?>(() => DateTo); }
            set { SetProperty<DateTime?>(() => DateTo, value, OnDatesChanged); }
        }

        public string Title
        {
            get { return GetProperty<string>(() => Title); }
            set { SetProperty<string>(() => Title, value); }
        }

        #endregion

        /// <summary>
        /// Order matters when both dates are filled: setting DateFrom first while DateTo is still
        /// null yields a single-date title, and setting DateTo afterwards switches it to the range
        /// form.
        /// </summary>
        private void OnDatesChanged()
        {
            // No DateFrom gives the fixed placeholder text, even when DateTo is set. Equal dates
            // or a missing DateTo give one formatted date. Two different days give the "от … - до
            // …" form, with both dates formatted by FormatDate.
            if (DateFrom == null)
                Title = "нет данных о соревй";
            else if (DateFrom == DateTo || DateTo == null)
                Title = DateFrom.Value.FormatDate();
            else
                if (DateFrom.HasValue && DateTo.HasValue)
                    Title = string.Format("от {0} - до {1}", DateFrom.Value.FormatDate(), DateTo.Value.FormatDate());
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            return 0;
        }

        #endregion
    }
    [JsonObject(MemberSerialization.OptIn)]
    [DebuggerDisplay("Activities={Activities.Count}, Ages={Ages.Count}, DisciplineGroups={DisciplineGroups.Count}, Disciplines={Disciplines.Count}")]
    public class DictionaryObject : BindableBase
    {
        public DictionaryObject()
            : base()
        {
            Init();
        }

        private void Init()
        {
        }

        #region Properties
        /// <summary>
        /// Each list stays null until JSON or code assigns it. Lists are replaced whole, so adding
        /// items to an existing list raises no PropertyChanged.
        /// </summary>
        [JsonProperty("activities")]
        public List<ActivityObject> Activities
        {
            get { return GetProperty<List<ActivityObject>>(() => Activities); }
            set { SetProperty<List<ActivityObject>>(() => Activities, value); }
        }
        [JsonProperty("ages")]
        public List<AgeObject> Ages
        {
            get { return GetProperty<List<AgeObject>>(() => Ages); }
            set { SetProperty<List<AgeObject>>(() => Ages, value); }
        }
        [JsonProperty("discipline_groups")]
        public List<DisciplineGroupObject> DisciplineGroups
        {
            get { return GetProperty<List<DisciplineGroupObject>>(() => DisciplineGroups); }
            set { SetProperty<List<DisciplineGroupObject>>(() => DisciplineGroups, value); }
        }
        [JsonProperty("disciplines")]
        public List<DisciplineObject> Disciplines
        {
            get { return GetProperty<List<DisciplineObject>>(() => Disciplines); }
            set { SetProperty<List<DisciplineObject>>(() => Disciplines, value); }
        }
        #endregion
    }
}
