using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Put
{
    /// <summary>
    /// Класс, описывающий поведение выгрузки в JSON формате для словаря боёвок.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FightDictionaryObject : SingleDictionaryObject
    {
        #region Constructors

        /// <summary>
        /// Инициализация основных параметров выгрузки словаря боёвок при создании нового экземпляра класса.
        /// </summary>
        public FightDictionaryObject() { }

        #endregion
    }
}
