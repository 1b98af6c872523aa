using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Put
{
    /// <summary>
    /// Класс-коллекция, описывающий поведение сущности словарей для JSON выгрузки.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class DictionaryObject : DevExpress.Mvvm.BindableBase
    {
        /// <summary>
        /// Abstract base for dictionaries. With OptIn, only members marked JsonProperty in
        /// subclasses are written.
        /// </summary>
        public DictionaryObject() { }
    }
}
