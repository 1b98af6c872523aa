/*
 * Holds one age category as a JSON put payload, with its lower and upper age and its name. The
 * model constructor first runs the parameterless constructor and then copies the values from an
 * IAgeModel through Assign.
 */
using System;
using Newtonsoft.Json;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put
{
    /// <summary>
    /// Opt-in serialization means only members carrying JsonProperty are written, here under the
    /// keys "agefrom", "ageto" and "name".
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class AgeObject
        : PutObject
    {
        #region ctor / dtor
        public AgeObject()
        {
            Init();
        }

        internal AgeObject(IAgeModel model)
            : this()
        {
            Assign(model);
        }
        #endregion

        #region AgeFrom
        [JsonProperty("agefrom")]
        public int? AgeFrom
        {
            get;
            set;
        }
        #endregion
        #region AgeTo
        [JsonProperty("ageto")]
        public int? AgeTo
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

        #region private methods
        private void Init()
        {
        }
        #endregion

        #region internal methods

        /// <summary>
        /// A null model throws. ExtId is copied only when the model has one, so an ExtId already on
        /// this object survives a model whose ExtId is null. Name, AgeFrom and AgeTo are
        /// overwritten every time, even with null.
        /// </summary>
        internal void Assign(IAgeModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            if (model.ExtId != null)
                this.ExtId = model.ExtId;

            this.Name = model.Name;
            this.AgeFrom = model.AgeFrom;
            this.AgeTo = model.AgeTo;
        }
        #endregion
    }
}
