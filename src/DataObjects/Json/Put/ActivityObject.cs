using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Put
{
    /// <summary>
    /// Класс-шаблон, описывающий поведение выгрузки соревновательной активности для какой-либо соревновательной дисциплины.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class ActivityObject : DevExpress.Mvvm.BindableBase
    {
        #region Constructors

        /// <summary>
        /// Инициализация основных параметров выгрузки активности при создании нового экземпляра класса.
        /// </summary>
        public ActivityObject() { }

        #endregion
    }
}
