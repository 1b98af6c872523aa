/*
 * Carries one discipline as a JSON put payload. It holds a sex reference, an age category
 * reference, a value range, a name and a description. The model constructor runs Init through the
 * parameterless constructor and then fills the object from an IDisciplineModel with Assign.
 */
using System;
using Newtonsoft.Json;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class DisciplineObject
        : PutObject
    {
        #region ctor / dtor
        public DisciplineObject()
        {
            Init();
        }

        internal DisciplineObject(IDisciplineModel model)
            : this()
        {
            Assign(model);
        }
        #endregion

        #region Sex
        /// <summary>
        /// Stored as a string under "sex_id". It holds the Id of the model's SexModel.
        /// </summary>
        [JsonProperty("sex_id")]
        public string Sex
        {
            get;
            set;
        }
        #endregion
        #region AgeCat
        /// <summary>
        /// Written as "agecat_id". It takes the age model's ExtId, not its Id.
        /// </summary>
        [JsonProperty("agecat_id")]
        public long? AgeCat
        {
            get;
            set;
        }
        #endregion
        #region Value1
        [JsonProperty("valuefrom")]
        public int? ValueFrom
        {
            get;
            set;
        }
        #endregion
        #region Value2
        [JsonProperty("valueto")]
        public int? ValueTo
        {
            get;
            set;
        }
        #endregion
        #region Name
        [JsonProperty("name")]
        public string Name
        {
            get;
            set;
        }
        #endregion
        #region Desc
        [JsonProperty("desc")]
        public string Desc
        {
            get;
            set;
        }
        #endregion

        #region private methods
        private void Init()
        {
        }
        #endregion

        #region internal methods

        /// <summary>
        /// A null model throws. ExtId, Sex and AgeCat change only when their source is present, so
        /// a null SexModel keeps the previous Sex. The AgeCat check tests AgeModel, not its ExtId:
        /// an AgeModel whose ExtId is null sets AgeCat to null. Desc, ValueFrom, ValueTo and Name
        /// are always overwritten.
        /// </summary>
        internal void Assign(IDisciplineModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            if (model.ExtId != null)
                this.ExtId = model.ExtId;
            if (model.SexModel != null)
                this.Sex = model.SexModel.Id;
            if (model.AgeModel != null)
                this.AgeCat = model.AgeModel.ExtId;

            this.Desc = model.Desc;
            this.ValueFrom = model.ValueFrom;
            this.ValueTo = model.ValueTo;
            this.Name = model.Name;
        }
        #endregion
    }
}
