using DevExpress.Mvvm.Native;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put
{
    /// <summary>
    /// Класс, описывающий поведение выгрузки в JSON формате для боёвок.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FightActivityObject : ActivityObject
    {
        #region Constructors

        /// <summary>
        /// Инициализация основных параметров выгрузки боёвок при создании нового экземпляра класса.
        /// </summary>
        public FightActivityObject()
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Fights stays null until this is called, and items must not be null.
        /// </summary>
        internal void AssignFights(ObservableCollection<IFightModel> items)
        {
            // A new list on every call, so fights from an earlier call are discarded, not merged.
            Fights = new List<FightObject>();
            items.ForEach(item => AssignFight(item));
        }

        void AssignFight(IFightModel item)
        {
            var o = new FightObject();
            o.AssignValues(item);
            // Removing by Id before adding keeps one entry per fight. A repeated Id leaves only
            // its last version, moved to the end of the list.
            Fights.RemoveAll(x => x.Id == item.Id);
            Fights.Add(o);
        }

        #endregion

        #region Properties

        /// <summary> Получает или задаёт коллекцию соревновательных выступлений в пределах одной активности (Type, Count, IsLast, Ord, Team|AthleteData[], DivisionData[], Listed|Active). </summary>
        [JsonProperty(PropertyName = "fights")]
        public List<FightObject> Fights { get; set; }

        #endregion
    }
}
