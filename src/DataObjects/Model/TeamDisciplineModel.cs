/*
 * Holds a team's entry in one discipline and announces each change with old and new values,
 * skipping assignments that change nothing. It follows its Discipline's PropertyChanged, so a
 * title change re-announces DisciplineTitle. Detach drops that subscription and marks the entry
 * detached. Field reads and writes by name go through one factory built over this type. Clone
 * builds a new entry and fills it through Assign.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
    /// <summary>
    /// A team's entry in one discipline: its draw number, place range and points.
    /// </summary>
    [DebuggerDisplay("Id={Id}, TeamId={TeamId}, DisciplineId={DisciplineId}, Lot={Lot}, PlaceFrom={PlaceFrom}, PlaceTo={PlaceTo}")]
    internal class TeamDisciplineModel : NotifyModifiedModel, ITeamDisciplineModel
    {
        /// <summary>
        /// Static, so one factory serves every instance; the two IDataTransferObject members below
        /// pass this to it.
        /// </summary>
        private static readonly IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(TeamDisciplineModel));

        private long? _id;
        private long? _teamId;
        private long? _disciplineId;
        private int? _lot;
        private int _placeFrom;
        private int _placeTo;
        private double _points;
        private bool _isValidLot;
        private IDisciplineModel _discipline;

        public TeamDisciplineModel()
        {
            // Each new entry, including the one Clone builds, starts with its own Guid.
            UID = Guid.NewGuid();
        }

        [DataMember]
        [DataField("id")]
        public long? Id { get { return _id; } set { Set(ref _id, value, "Id"); } }

        [DataMember]
        [DataField("team_id")]
        public long? TeamId { get { return _teamId; } set { Set(ref _teamId, value, "TeamId"); } }

        [DataMember]
        [DataField("discipline_id")]
        public long? DisciplineId { get { return _disciplineId; } set { Set(ref _disciplineId, value, "DisciplineId"); } }

        /// <summary>
        /// Null means no lot; the draw sets null for an entry whose team is inactive.
        /// </summary>
        [DataMember]
        [DataField("lot")]
        public int? Lot { get { return _lot; } set { Set(ref _lot, value, LotPropertyName); } }

        [DataMember]
        [DataField("place_from")]
        public int PlaceFrom { get { return _placeFrom; } set { Set(ref _placeFrom, value, PlaceFromPropertyName); } }

        [DataMember]
        [DataField("place_to")]
        public int PlaceTo { get { return _placeTo; } set { Set(ref _placeTo, value, PlaceToPropertyName); } }

        [DataMember]
        [DataField("points")]
        public double Points { get { return _points; } set { Set(ref _points, value, PointsPropertyName); } }

        /// <summary>
        /// Unlike the stored properties above, neither this nor UID carries a DataField attribute.
        /// </summary>
        [DataMember]
        public bool IsValidLot { get { return _isValidLot; } set { Set(ref _isValidLot, value, IsValidLotPropertyName); } }

        [DataMember]
        public Guid UID { get; set; }

        /// <summary>
        /// Its title is followed: DisciplineTitle is announced when the discipline or its title changes.
        /// </summary>
        public IDisciplineModel Discipline
        {
            get { return _discipline; }
            set
            {
                if (_discipline == value)
                    return;
                // The old discipline is unsubscribed first, so its title changes no longer reach
                // this entry and its event no longer references this handler.
                if (_discipline != null)
                    _discipline.PropertyChanged -= Discipline_PropertyChanged;
                var old = _discipline;
                _discipline = value;
                if (_discipline != null)
                    _discipline.PropertyChanged += Discipline_PropertyChanged;
                RaisePropertyChanged(DisciplinePropertyName, old, value);
                // DisciplineTitle is derived and has no field of its own, so it is announced
                // without old and new values.
                OnPropertyChanged(DisciplineTitlePropertyName);
            }
        }

        public string DisciplineTitle { get { return _discipline != null ? _discipline.Title : null; } }

        /// <summary>
        /// A plain property: setting it raises no notification, unlike the properties above.
        /// </summary>
        public ITeamModel TeamModel { get; set; }

        public bool IsDetached { get; private set; }

        public string IdPropertyName { get { return "Id"; } }
        public string IsValidLotPropertyName { get { return "IsValidLot"; } }
        public string LotPropertyName { get { return "Lot"; } }
        public string PlaceFromPropertyName { get { return "PlaceFrom"; } }
        public string PlaceToPropertyName { get { return "PlaceTo"; } }
        public string PointsPropertyName { get { return "Points"; } }
        public string DisciplinePropertyName { get { return "Discipline"; } }
        public string DisciplineTitlePropertyName { get { return "DisciplineTitle"; } }

        /// <summary>
        /// No rule of its own: the draw is checked by the activity.
        /// </summary>
        public string Error { get { return null; } }

        public string this[string columnName] { get { return null; } }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            // Equals(object, object) treats two nulls as equal and compares boxed values, so
            // setting Lot from 3 to 3 raises nothing.
            if (Equals(field, value))
                return;
            var old = field;
            field = value;
            RaisePropertyChanged(propertyName, old, value);
        }

        private void Discipline_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the discipline's title re-announces DisciplineTitle; other
            // discipline changes are ignored.
            if (e.PropertyName == _discipline?.TitlePropertyName)
                OnPropertyChanged(DisciplineTitlePropertyName);
        }

        public void Detach()
        {
            // _discipline stays set, so DisciplineTitle still reads the title, but later title
            // changes are not announced.
            if (_discipline != null)
                _discipline.PropertyChanged -= Discipline_PropertyChanged;
            IsDetached = true;
        }

        void IAssignable<ITeamDisciplineModel>.Assign(ITeamDisciplineModel model)
        {
            AssignInternal(model);
            // Set through the Discipline property, which moves the title subscription to the
            // assigned discipline; TeamModel is the same reference as the source's.
            Discipline = model.Discipline;
            TeamModel = model.TeamModel;
        }

        object ICloneable.Clone()
        {
            return ((ICloneable<ITeamDisciplineModel>)this).Clone();
        }

        ITeamDisciplineModel ICloneable<ITeamDisciplineModel>.Clone()
        {
            var clone = new TeamDisciplineModel();
            ((IAssignable<ITeamDisciplineModel>)clone).Assign(this);
            return clone;
        }

        object IDataTransferObject.GetFieldValue(string fieldName)
        {
            return _dtoFactory.GetFieldValue(this, fieldName);
        }

        void IDataTransferObject.SetFieldValue(string fieldName, object value)
        {
            _dtoFactory.SetFieldValue(this, fieldName, value);
        }
    }
}
