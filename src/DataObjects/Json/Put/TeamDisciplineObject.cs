/*
 * Bindable object serialized to JSON that describes a team's entry in one discipline: the
 * discipline id, lot, place range and points, copied from a model by Assign.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.DataObjects.Json.Put
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamDisciplineObject: BindableBase
    {
        public TeamDisciplineObject()
            : base()
        { 
            
        }


        [JsonProperty("discipline_id")]
        public long? DisciplineId
        {
            get { return GetProperty<long?>(() => DisciplineId); }
            set { SetProperty<long?>(() => DisciplineId, value); }
        }
        [JsonProperty("lot")]
        public int? Lot
        {
            get { return GetProperty<int?>(() => Lot); }
            set { SetProperty<int?>(() => Lot, value); }
        }


        /// <summary>
        /// PlaceFrom, PlaceTo and Points are non-nullable, so they are written as 0 when never set,
        /// unlike the nullable DisciplineId and Lot.
        /// </summary>
        [JsonProperty("place_from")]
        public int PlaceFrom
        {
            get { return GetProperty<int>(() => PlaceFrom); }
            set { SetProperty<int>(() => PlaceFrom, value); }
        }
        [JsonProperty("place_to")]
        public int PlaceTo
        {
            get { return GetProperty<int>(() => PlaceTo); }
            set { SetProperty<int>(() => PlaceTo, value); }
        }

        [JsonProperty("points")]
        public double Points
        {
            get { return GetProperty<double>(() => Points); }
            set { SetProperty<double>(() => Points, value); }
        }

        /// <summary>
        /// Copies all five values from the model, and each setter raises PropertyChanged only for
        /// values that differ. A null model throws NullReferenceException on the first assignment.
        /// </summary>
        internal void Assign(ITeamDisciplineModel model)
        {
            DisciplineId = model.DisciplineId;
            Lot = model.Lot;
            PlaceFrom = model.PlaceFrom;
            PlaceTo = model.PlaceTo;
            Points = model.Points;
        }
    }
}
