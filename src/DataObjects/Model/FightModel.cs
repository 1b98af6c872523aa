/*
 * Holds one bout of a bracket: stored values such as ids, scores, day, court, numbering and flags,
 * each tagged with a DataField name, plus references to the discipline, both teams, the winner,
 * the win reason and the two earlier bouts that feed its blue and red slots. Each reference setter
 * moves a PropertyChanged subscription from the old object to the new one, so later changes in
 * those objects flow back here. The team, winner and win-reason setters also copy the object's Id
 * into the matching id field. Handlers and setters rebuild the derived display state (NameBlue,
 * NameRed, NameWinner, BlueWon, RedWon) through the UpdateInfo methods, and Refresh rebuilds all
 * of it at once. Assign and Clone copy state between instances, and field access by name goes to
 * one DTO factory shared by the type.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.Serialization;
using GaldeDex.Data;
using GaldeDex.Model;

namespace GaldeDex.DataObjects.Model
{
	/// <summary>
	/// Боевая встреча
	/// </summary>
	[DebuggerDisplay("Id={Id}, Num={Num}, NumInternal={NumInternal}, Day={Day}, Court={Court}, Denominator={Denominator}, Discipline={Discipline}, ThirdPlace={ThirdPlace}, IsDone={IsDone}, IsActive={IsActive}")]
	sealed class FightModel : NotifyModifiedModel, IFightModel
	{
		#region Constructors
		/// <summary>
		/// Инициализация объекта <see cref="FightModel"/>
		/// </summary>
		public FightModel()
		{
			// Init gives the instance a fresh UID and hooks its own PropertyChanged; Assign later
			// overwrites that UID when this object is used as a clone.
			Init();
		}

		/// <summary>
		/// Деструктор
		/// </summary>
		~FightModel()
		{
		}

		private void Init()
		{
			UID = Guid.NewGuid();
			// Listening to its own event lets Num and feeding-bout reference changes reach
			// UpdateInfoBlue/UpdateInfoRed through FightModel_PropertyChanged, provided the base
			// class raises PropertyChanged for the names passed to OnPropertyChanged.
			PropertyChanged += FightModel_PropertyChanged;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Идентификатор встречи. Если запись новая, то равен null 
		/// </summary>
		[DataMember]
		[DataField("id")]
		public long? Id
		{
			get { return _id; }
			set
			{
				// Setters return early on an equal value, so assigning the same value again raises
				// nothing; for nullable values null compared with null counts as equal, so null to
				// null is a no-op as well.
				if (_id == value)
					return;

				long? oldId = _id;
				_id = value;

				// The cached name is what FightModelBlue_PropertyChanged and
				// FightModelRed_PropertyChanged on a later bout compare against before copying
				// this Id into their FightBlue or FightRed; the second call also carries the old
				// and new values.
				OnPropertyChanged(IdPropertyNameInternal);
				RaisePropertyChanged("Id", oldId, _id);
			}
		}

		/// <summary>
		/// Идентификатор встречи во внешней системе (если данные пришли из api) 
		/// </summary>
		[DataMember]
		[DataField("extid")]
		public long? ExtId
		{
			get { return _extId; }
			set
			{
				if (_extId == value)
					return;

				_extId = value;

				RaisePropertyChanged("ExtId");
			}
		}

		/// <summary>
		/// Идентификатор соревнования
		/// </summary>
		[DataMember]
		[DataField("activity_id")]
		public long? ActivityId
		{
			get { return _activityId; }
			set
			{
				if (_activityId == value)
					return;

				_activityId = value;

				RaisePropertyChanged("ActivityId");
			}
		}

		/// <summary>
		/// Идентификатор дисциплины
		/// </summary>
		[DataMember]
		[DataField("sport_discipline_id")]
		public long? DisciplineId
		{
			get { return _disciplineId; }
			set
			{
				if (_disciplineId == value)
					return;

				_disciplineId = value;

				RaisePropertyChanged("DisciplineId");
			}
		}

		/// <summary>
		/// Идентификатор команды, выступавшей в синем
		/// </summary>
		[DataMember]
		[DataField("teamblue")]
		public long? TeamBlue
		{
			get { return _teamBlue; }
			set
			{
				if (_teamBlue == value)
					return;

				_teamBlue = value;

				RaisePropertyChanged("TeamBlue");
			}
		}

		/// <summary>
		/// Идентификатор команды выступавшей в красном
		/// </summary>
		[DataMember]
		[DataField("teamred")]
		public long? TeamRed
		{
			get { return _teamRed; }
			set
			{
				if (_teamRed == value)
					return;

				_teamRed = value;

				RaisePropertyChanged("TeamRed");
			}
		}

		/// <summary>
		/// Идентификатор боевой встречи первого номера
		/// </summary>
		[DataMember]
		[DataField("fightblue")]
		public long? FightBlue
		{
			get { return _fightBlue; }
			set
			{
				if (_fightBlue == value)
					return;

				_fightBlue = value;

				RaisePropertyChanged("FightBlue");
			}
		}

		/// <summary>
		/// Идентификатор боевой встречи второго номера
		/// </summary>
		[DataMember]
		[DataField("fightred")]
		public long? FightRed
		{
			get { return _fightRed; }
			set
			{
				if (_fightRed == value)
					return;

				_fightRed = value;

				RaisePropertyChanged("FightRed");
			}
		}

		/// <summary>
		/// Идентификатор команды-победителя встречи
		/// </summary>
		[DataMember]
		[DataField("winnerteam")]
		public long? WinnerTeam
		{
			get { return _winnerTeam; }
			set
			{
				if (_winnerTeam == value)
					return;

				_winnerTeam = value;

				RaisePropertyChanged("WinnerTeam");
			}
		}

		/// <summary>
		/// Количество очков команды, выступавшей в синем
		/// </summary>
		[DataMember]
		[DataField("scoreblue")]
		public int? ScoreBlue
		{
			get { return _scoreBlue; }
			set
			{
				if (_scoreBlue == value)
					return;

				// The previous score is kept so the notification can carry both the old and the
				// new value.
				int? oldScoreBlue = _scoreBlue;
				_scoreBlue = value;

				OnPropertyChanged(ScoreBluePropertyNameInternal);
				RaisePropertyChanged("ScoreBlue", oldScoreBlue, _scoreBlue);
			}
		}

		/// <summary>
		/// Количество очков команды, выступавшей в красном
		/// </summary>
		[DataMember]
		[DataField("scorered")]
		public int? ScoreRed
		{
			get { return _scoreRed; }
			set
			{
				if (_scoreRed == value)
					return;

				int? oldScoreRed = _scoreRed;
				_scoreRed = value;

				OnPropertyChanged(ScoreRedPropertyNameInternal);
				RaisePropertyChanged("ScoreRed", oldScoreRed, _scoreRed);
			}
		}

		/// <summary>
		/// Отсутствие команды синего
		/// </summary>
		[DataMember]
		[DataField("absenceblue")]
		public bool AbsenceBlue
		{
			get { return _absenceBlue; }
			set
			{
				if (_absenceBlue == value)
					return;

				_absenceBlue = value;

				RaisePropertyChanged("AbsenceBlue");
			}
		}

		/// <summary>
		/// Отсутствие команды красного
		/// </summary>
		[DataMember]
		[DataField("absencered")]
		public bool AbsenceRed
		{
			get { return _absenceRed; }
			set
			{
				if (_absenceRed == value)
					return;

				_absenceRed = value;

				RaisePropertyChanged("AbsenceRed");
			}
		}

		/// <summary>
		/// Причина окончания встречи
		/// </summary>
		[DataMember]
		[DataField("winreason")]
		public string WinReason
		{
			get { return _winReason; }
			set
			{
				if (_winReason == value)
					return;

				_winReason = value;

				RaisePropertyChanged("WinReason");
			}
		}

		/// <summary>
		/// Идентификатор причина окончания встречи
		/// </summary>
		[DataMember]
		[DataField("winreason_id")]
		public long? WinReasonId
		{
			get { return _winReasonId; }
			set
			{
				if (_winReasonId == value)
					return;

				long? oldWinReasonId = _winReasonId;
				_winReasonId = value;

				OnPropertyChanged(WinReasonIdPropertyNameInternal);
				RaisePropertyChanged("WinReasonId", oldWinReasonId, _winReasonId);
			}
		}

		/// <summary>
		/// День встречи
		/// </summary>
		[DataMember]
		[DataField("day")]
		public int Day
		{
			get { return _day; }
			set
			{
				if (_day == value)
					return;

				var oldDay = _day;
				_day = value;

				// Day and Court pass old and new values but, unlike Id or Num, have no cached name
				// and no OnPropertyChanged call.
				RaisePropertyChanged("Day", oldDay, _day);
			}
		}

		/// <summary>
		/// Номер ринга
		/// </summary>
		[DataMember]
		[DataField("court")]
		public int Court
		{
			get { return _court; }
			set
			{
				if (_court == value)
					return;

				var oldCourt = _court;
				_court = value;

				RaisePropertyChanged("Court", oldCourt, _court);
			}
		}

		/// <summary>
		/// Текущий раунд
		/// </summary>
		[DataMember]
		[DataField("round")]
		public int Round
		{
			get { return _round; }
			set
			{
				if (_round == value)
					return;

				_round = value;

				RaisePropertyChanged("Round");
			}
		}

		/// <summary>
		/// Всего раундов (0/1/2/3)
		/// </summary>
		[DataMember]
		[DataField("rounds")]
		public int TotalRounds
		{
			get { return _totalRounds; }
			set
			{
				if (_totalRounds == value)
					return;

				// Any int is accepted here; the setter does not enforce the 0 to 3 range named in
				// the summary.
				_totalRounds = value;

				RaisePropertyChanged("TotalRounds");
			}
		}

		/// <summary>
		/// Знаменатель таблицы (для классической таблицы)
		/// </summary>
		[DataMember]
		[DataField("denominator")]
		public int Denominator
		{
			get { return _denominator; }
			set
			{
				if (_denominator == value)
					return;

				_denominator = value;

				RaisePropertyChanged("Denominator");
			}
		}

		/// <summary>
		/// Номер встречи (raw)
		/// </summary>
		[DataMember]
		[DataField("numround")]
		public int NumRound
		{
			get { return _numRound; }
			set
			{
				if (_numRound == value)
					return;

				_numRound = value;

				RaisePropertyChanged("NumRound");
			}
		}

		/// <summary>
		/// Номер встречи для представления.
		/// На основе этого свойства формируется свойство <see cref="NumInternal"/>
		/// </summary>
		[DataMember]
		[DataField("num")]
		public string Num
		{
			get { return _num; }
			set
			{
				if (_num == value)
					return;

				string oldNum = _num;
				_num = value;

				// Num under its cached name reaches FightModel_PropertyChanged here, and on a
				// later bout that holds this one as a feeding bout it rebuilds the "#Num"
				// placeholder shown there.
				OnPropertyChanged(NumPropertyNameInternal);
				RaisePropertyChanged("Num", oldNum, _num);
			}
		}

		/// <summary>
		/// Внутренний номер встречи
		/// </summary>
		[DataMember]
		[DataField("internalnum")]
		public string NumInternal
		{
			get { return _numInternal; }
			set
			{
				if (_numInternal == value)
					return;

				string oldNumInternal = _numInternal;
				_numInternal = value;

				OnPropertyChanged(NumInternalPropertyNameInternal);
				RaisePropertyChanged("NumInternal", oldNumInternal, _numInternal);
			}
		}

		/// <summary>
		/// Флаг встречи за третье место
		/// </summary>
		[DataMember]
		[DataField("thirdplace")]
		public bool ThirdPlace
		{
			get { return _thirdPlace; }
			set
			{
				if (_thirdPlace == value)
					return;

				_thirdPlace = value;

				RaisePropertyChanged("ThirdPlace");
			}
		}

		/// <summary>
		/// Флаг окончания встречи
		/// </summary>
		[DataMember]
		[DataField("is_done")]
		public bool IsDone
		{
			get { return _isDone; }
			set
			{
				if (_isDone == value)
					return;

				_isDone = value;

				RaisePropertyChanged("IsDone");
			}
		}
		
		/// <summary>
		/// Флаг активной встречи
		/// </summary>
		[DataMember]
		[DataField("is_active")]
		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				if (_isActive == value)
					return;

				_isActive = value;

				RaisePropertyChanged("IsActive");
			}
		}

		/// <summary>
		/// Регламент соревнования
		/// </summary>
		public IDisciplineModel Discipline
		{
			get { return _discipline; }
			set
			{
				if (_discipline == value)
					return;

				IDisciplineModel oldDiscipline = _discipline;
				_discipline = value;

				OnPropertyChanged(IdPropertyNameInternal);
				// The HasThirdPlace listener is moved from the old discipline to the new one
				// before listeners hear about the swap.
				OnDisciplineChanged(oldDiscipline);
				RaisePropertyChanged("Discipline", oldDiscipline, _discipline);
			}
		}

		/// <summary>
		/// Ссылка на первый матч данной встречи
		/// </summary>
		public IFightModel FightModelBlue
		{
			get { return _fightModelBlue; }
			set
			{
				if (_fightModelBlue == value)
					return;

				// While this flag is set, FightModel_PropertyChanged ignores this object's own
				// notifications. It is cleared before the setter rebuilds the display strings.
				_isChangingFightModelBlue = true;

				IFightModel oldFightModelBlue = _fightModelBlue;
				_fightModelBlue = value;

				OnPropertyChanged(FightModelBluePropertyNameInternal);
				OnFightModelBlueChanged(oldFightModelBlue);
				RaisePropertyChanged("FightModelBlue", oldFightModelBlue, _fightModelBlue);

				_isChangingFightModelBlue = false;

				// Both names are rebuilt by hand because the flag blocked the self-handler.
				// NameBlue uses this reference for its prefix and its "#Num" fallback, and
				// GetColorPrefixRed returns "2" only while this reference is non-null, so NameRed
				// depends on it too.
				UpdateInfoBlue();
				UpdateInfoRed();
			}
		}

		/// <summary>
		/// Ссылка на второй матч данной встречи
		/// </summary>
		public IFightModel FightModelRed
		{
			get { return _fightModelRed; }
			set
			{
				if (_fightModelRed == value)
					return;

				IFightModel oldFightModelRed = _fightModelRed;
				_fightModelRed = value;

				// Unlike the blue setter, NameRed is not rebuilt here directly;
				// FightModel_PropertyChanged rebuilds it when it sees this cached name.
				OnPropertyChanged(FightModelRedPropertyNameInternal);
				OnFightModelRedChanged(oldFightModelRed);
				RaisePropertyChanged("FightModelRed", oldFightModelRed, _fightModelRed);
			}
		}

		/// <summary>
		/// Отключена или подключена модель, т.е. данные фиксируются или нет
		/// </summary>
		public bool IsDetached
		{
			get { return _isDetached; }
			private set
			{
				if (_isDetached == value)
					return;

				// The private setter is reached only from Detach, which sets true; nothing in this
				// class sets it back to false.
				_isDetached = value;

				RaisePropertyChanged("IsDetached");
			}
		}

		/// <summary>
		/// Родительская модель встречи
		/// </summary>
		public IFightWinReasonModelProvider ParentViewModel
		{
			get { return _parentViewModel; }
			set
			{
				// Stored as given, with no equality check and no change notification.
				_parentViewModel = value;
			}
		}

		/// <summary>
		/// Подавление обработки событий
		/// </summary>
		public bool SuppressProcessing
		{
			get { return _suppressProcessing; }
			set
			{
				// A plain store with no notification, so binding to it does not update on change.
				_suppressProcessing = value;
			}
		}

		/// <summary>
		/// Идентификатор объекта
		/// </summary>
		[DataMember]
		public Guid UID
		{
			get { return _uid; }
			set
			{
				// Guid equality is by value; Init, InternalInitialize and Assign are the places in
				// this class that set it.
				if (_uid == value)
					return;

				Guid oldUid = _uid;
				_uid = value;

				RaisePropertyChanged("UID", oldUid, _uid);
			}
		}

		/// <summary>
		/// Команда в синем
		/// </summary>
		public ITeamModel TeamModelBlue
		{
			get { return _teamModelBlue; }
			set
			{
				if (_teamModelBlue == value)
					return;

				ITeamModel oldTeamModelBlue = _teamModelBlue;
				_teamModelBlue = value;
				// The ids are what is saved and what ResolveLoserTeam compares, so they follow the
				// models.
				TeamBlue = value?.Id;

				// The id was already updated above, so handlers of this notification see TeamBlue
				// matching the new model; a null model clears TeamBlue.
				OnPropertyChanged(TeamModelBluePropertyNameInternal);
				OnTeamModelBlueChanged(oldTeamModelBlue);
				RaisePropertyChanged("TeamModelBlue", oldTeamModelBlue, _teamModelBlue);
			}
		}

		/// <summary>
		/// Команда в красном
		/// </summary>
		public ITeamModel TeamModelRed
		{
			get { return _teamModelRed; }
			set
			{
				if (_teamModelRed == value)
					return;

				ITeamModel oldTeamModelRed = _teamModelRed;
				_teamModelRed = value;
				// The same id sync as on the blue side: a null model clears TeamRed.
				TeamRed = value?.Id;

				OnPropertyChanged(TeamModelRedPropertyNameInternal);
				OnTeamModelRedChanged(oldTeamModelRed);
				RaisePropertyChanged("TeamModelRed", oldTeamModelRed, _teamModelRed);
			}
		}

		/// <summary>
		/// Команда-победитель
		/// </summary>
		public ITeamModel WinnerTeamModel
		{
			get { return _winnerTeamModel; }
			set
			{
				if (_winnerTeamModel == value)
					return;

				ITeamModel oldWinnerTeamModel = _winnerTeamModel;
				_winnerTeamModel = value;
				// WinnerTeam follows the model so that ResolveLoserTeam, which compares ids,
				// agrees with it; the display state is recomputed by OnWinnerTeamModelChanged and
				// again below.
				WinnerTeam = value?.Id;

				OnPropertyChanged(WinnerTeamModelPropertyNameInternal);
				OnWinnerTeamModelChanged(oldWinnerTeamModel);
				RaisePropertyChanged("WinnerTeamModel", oldWinnerTeamModel, _winnerTeamModel);

				UpdateInfoWinner();
			}
		}

		/// <summary>
		/// Модель причины окончания боя
		/// </summary>
		public IWinReasonModel WinReasonModel
		{
			get { return _winReasonModel; }
			set
			{
				if (_winReasonModel == value)
					return;

				IWinReasonModel oldWinReasonModel = _winReasonModel;
				_winReasonModel = value;
				// WinReasonId follows the model's Id, but the WinReason text is not copied here;
				// it changes only when the attached model later reports a Name change.
				WinReasonId = value?.Id;

				OnPropertyChanged(WinReasonIdPropertyNameInternal);
				OnWinReasonModelChanged(oldWinReasonModel);
				RaisePropertyChanged("WinReasonModel", oldWinReasonModel, _winReasonModel);
			}
		}

		/// <summary>
		/// Информация о команде в синем
		/// </summary>
		public string NameBlue
		{
			get { return _numName_blue; }
			set
			{
				if (_numName_blue == value)
					return;

				// A display string produced by UpdateInfoBlue; it has no DataField and Assign does
				// not copy it, so a copy gets it rebuilt from its own references.
				_numName_blue = value;

				RaisePropertyChanged("NameBlue");
			}
		}

		/// <summary>
		/// Информация о команде в красном
		/// </summary>
		public string NameRed
		{
			get { return _numName_red; }
			set
			{
				if (_numName_red == value)
					return;

				_numName_red = value;

				RaisePropertyChanged("NameRed");
			}
		}

		/// <summary>
		/// Информация о команде-победителе
		/// </summary>
		public string NameWinner
		{
			get { return _numName_winner; }
			set
			{
				if (_numName_winner == value)
					return;

				_numName_winner = value;

				RaisePropertyChanged("NameWinner");
			}
		}

		/// <summary>
		/// Победил ли синий
		/// </summary>
		public bool BlueWon
		{
			get { return _blueWon; }
			set
			{
				if (_blueWon == value)
					return;

				// Derived by UpdateInfoWinner and not persisted; both flags are false while no
				// winner model is set.
				_blueWon = value;

				RaisePropertyChanged("BlueWon");
			}
		}

		/// <summary>
		/// Победил ли красный
		/// </summary>
		public bool RedWon
		{
			get { return _redWon; }
			set
			{
				if (_redWon == value)
					return;

				_redWon = value;

				RaisePropertyChanged("RedWon");
			}
		}

		/// <summary>
		/// Имя свойства <see cref="Id"/>
		/// </summary>
		public string IdPropertyName
		{
			// These getters expose the cached names so callers can match PropertyChanged event
			// names without string literals.
			get { return IdPropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="Num"/>
		/// </summary>
		public string NumPropertyName
		{
			get { return NumPropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="NumInternal"/>
		/// </summary>
		public string NumInternalPropertyName
		{
			get { return NumInternalPropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="ScoreBlue"/>
		/// </summary>
		public string ScoreBluePropertyName
		{
			get { return ScoreBluePropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="ScoreRed"/>
		/// </summary>
		public string ScoreRedPropertyName
		{
			get { return ScoreRedPropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="WinReasonId"/>
		/// </summary>
		public string WinReasonIdPropertyName
		{
			get { return WinReasonIdPropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="FightModelBlue"/>
		/// </summary>
		public string FightModelBluePropertyName
		{
			get { return FightModelBluePropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="FightModelRed"/>
		/// </summary>
		public string FightModelRedPropertyName
		{
			get { return FightModelRedPropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="TeamModelBlue"/>
		/// </summary>
		public string TeamModelBluePropertyName
		{
			get { return TeamModelBluePropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="TeamModelRed"/>
		/// </summary>
		public string TeamModelRedPropertyName
		{
			get { return TeamModelRedPropertyNameInternal; }
		}

		/// <summary>
		/// Имя свойства <see cref="WinnerTeamModel"/>
		/// </summary>
		public string WinnerTeamModelPropertyName
		{
			get { return WinnerTeamModelPropertyNameInternal; }
		}
		#endregion

		#region Methods
		private void Discipline_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            // Only a change of the discipline's HasThirdPlace to true raises "IsValid"; a change
            // to false, or any other discipline property, raises nothing here.
            if (e.PropertyName == "HasThirdPlace")
            {
                if (_discipline != null)
                {
                    if (_discipline.HasThirdPlace)
                    {
                        OnPropertyChanged("IsValid");
                    }
                }
            }
		}

		private void FightModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_isChangingFightModelBlue)
				return;

			// A change to this bout's own Num rebuilds NameBlue, and a changed FightModelBlue or
			// FightModelRed reference rebuilds NameRed, whose prefix depends on the blue feeding
			// bout.
			if (e.PropertyName == NumPropertyNameInternal)
				UpdateInfoBlue();

			// While the FightModelBlue setter runs, the flag skips this branch and the setter
			// calls UpdateInfoRed itself afterwards.
			if (e.PropertyName == FightModelBluePropertyNameInternal)
				UpdateInfoRed();

			if (e.PropertyName == FightModelRedPropertyNameInternal)
				UpdateInfoRed();
		}

		/// <summary>
		/// Num is watched on the feeding bout, because NameBlue shows it as "#Num" until a
		/// team is known, and Id, which FightBlue follows.
		/// </summary>
		private void FightModelBlue_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == NumPropertyNameInternal)
				UpdateInfoBlue();
			if (e.PropertyName == IdPropertyNameInternal)
				FightBlue = _fightModelBlue.Id;
		}

		/// <summary>
		/// Num is watched on the red feeding bout, for the same "#Num" display, and Id for FightRed.
		/// </summary>
		private void FightModelRed_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == NumPropertyNameInternal)
				UpdateInfoRed();
			if (e.PropertyName == IdPropertyNameInternal)
				FightRed = _fightModelRed.Id;
		}

		private void OnDisciplineChanged(IDisciplineModel oldDiscipline)
		{
			// Detaching first keeps a replaced discipline from still raising "IsValid" on this
			// bout.
			if (oldDiscipline != null)
				oldDiscipline.PropertyChanged -= Discipline_PropertyChanged;

			if (_discipline != null)
				_discipline.PropertyChanged += Discipline_PropertyChanged;
		}

		private void OnFightModelBlueChanged(IFightModel oldFightModelBlue)
		{
			// Without this detach, Num and Id changes on the previous feeding bout would still
			// overwrite NameBlue and FightBlue here.
			if (oldFightModelBlue != null)
				oldFightModelBlue.PropertyChanged -= FightModelBlue_PropertyChanged;

			if (_fightModelBlue != null)
				_fightModelBlue.PropertyChanged += FightModelBlue_PropertyChanged;
		}

		private void OnFightModelRedChanged(IFightModel oldFightModelRed)
		{
			if (oldFightModelRed != null)
				oldFightModelRed.PropertyChanged -= FightModelRed_PropertyChanged;

			if (_fightModelRed != null)
				_fightModelRed.PropertyChanged += FightModelRed_PropertyChanged;
		}

		private void OnTeamModelBlueChanged(ITeamModel oldTeamModelBlue)
		{
			if (oldTeamModelBlue != null)
				oldTeamModelBlue.PropertyChanged -= TeamModelBlue_PropertyChanged;

			if (_teamModelBlue != null)
				_teamModelBlue.PropertyChanged += TeamModelBlue_PropertyChanged;

			// NameBlue is rebuilt right after rebinding, so the new team's text shows without
			// waiting for a change event from the team.
			UpdateInfoBlue();
		}

		private void OnTeamModelRedChanged(ITeamModel oldTeamModelRed)
		{
			if (oldTeamModelRed != null)
				oldTeamModelRed.PropertyChanged -= TeamModelRed_PropertyChanged;

			if (_teamModelRed != null)
				_teamModelRed.PropertyChanged += TeamModelRed_PropertyChanged;

			// The same rebinding as on blue; a null team falls back to the red feeding bout's
			// "#Num" or to null.
			UpdateInfoRed();
		}

		private void OnWinnerTeamModelChanged(ITeamModel oldWinnerTeamModel)
		{
			if (oldWinnerTeamModel != null)
				oldWinnerTeamModel.PropertyChanged -= WinnerTeamModel_PropertyChanged;

			if (_winnerTeamModel != null)
				_winnerTeamModel.PropertyChanged += WinnerTeamModel_PropertyChanged;

			// NameWinner and the won flags are recomputed for the new winner, or cleared when it
			// is null.
			UpdateInfoWinner();
		}

		private void OnWinReasonModelChanged(IWinReasonModel oldWinReasonModel)
		{
			if (oldWinReasonModel != null)
				oldWinReasonModel.PropertyChanged -= WinReasonModel_PropertyChanged;

			if (_winReasonModel != null)
				_winReasonModel.PropertyChanged += WinReasonModel_PropertyChanged;
		}

		private void TeamModelBlue_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Region is watched as well because FormatTeamInfo appends it for TeamModel instances.
			if (e.PropertyName == "Name" || e.PropertyName == "Region")
				UpdateInfoBlue();
		}

		private void TeamModelRed_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name" || e.PropertyName == "Region")
				UpdateInfoRed();
		}

		private void WinnerTeamModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name" || e.PropertyName == "Region")
				UpdateInfoWinner();
		}

		private void WinReasonModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name")
			{
				// The type check guards the cast; a sender of another type leaves WinReason
				// unchanged.
				if (sender is IWinReasonModel)
				{
					WinReason = ((IWinReasonModel)sender).Name;
				}				
			}
		}

		/// <summary>
		/// Отключает обработку событий, при создании родительска модель вызывает этот метод
		/// </summary>
		public void Detach()
		{
			IsDetached = true;
		}

		private string FormatTeamInfo(ITeamModel teamModel, string prefix)
		{
			if (teamModel == null)
				return null;

			// Region is read only from the concrete TeamModel. Name "Lions", region "North" and
			// prefix "1" give "(1) Lions, North"; with a null region this is "(1) Lions", and a
			// null prefix drops the parentheses.
			string result = teamModel.Name;

			if (teamModel is TeamModel)
			{
				if (((TeamModel)teamModel).Region != null)
				{
					result = result + ", " + ((TeamModel)teamModel).Region;
				}
			}

			if (prefix != null)
				result = "(" + prefix + ") " + result;

			return result;
		}

		private string GetColorPrefixBlue()
		{
			// Returns "2" only when the blue feeding bout has a red feeding bout of its own; with
			// no blue feeding bout, or one whose FightModelRed is null, the prefix is "1".
			if (_fightModelBlue != null && _fightModelBlue.FightModelRed != null)
				return "2";

			return "1";
		}

		private string GetColorPrefixRed()
		{
			// The red prefix depends on this bout's blue feeding bout, not on the red one: any
			// non-null FightModelBlue gives "2".
			if (_fightModelBlue != null)
				return "2";

			return "1";
		}

		/// <summary>
		/// Инициализация внутреннего состояния модели
		/// </summary>
		protected override void InternalInitialize()
		{
			// Gives a fresh UID whenever the base class triggers internal initialization.
			UID = Guid.NewGuid();
		}

		/// <summary>
		/// Обновить внутренние свойства
		/// </summary>
		public void Refresh()
		{
			// Rebuilds all derived display state from the current references, for cases where
			// teams or feeding bouts changed without a notification reaching this bout.
			UpdateInfoBlue();
			UpdateInfoRed();
			UpdateInfoWinner();
		}

		/// <summary>
		/// Опрделяет проигравшую сторону
		/// </summary>
		/// <returns>Модель проигравшей стороны или null если нет</returns>
		public ITeamModel ResolveLoserTeam()
		{
			// Without a winner id there is no loser. Blue is tested first: winner 7 with TeamBlue
			// 7 returns TeamModelRed. An id matching neither side returns null, and the returned
			// model can itself be null when only ids are set.
			if (!WinnerTeam.HasValue)
				return null;

			if (WinnerTeam == TeamBlue)
				return TeamModelRed;

			if (WinnerTeam == TeamRed)
				return TeamModelBlue;

			return null;
		}

		private void UpdateInfoBlue()
		{
			string name = null;
			string colorPrefix = null;

			// A known team takes priority: it is shown with its prefix; otherwise the feeding
			// bout's number is shown as "#" plus Num ("12" gives "#12"); otherwise the name is
			// null.
			if (_teamModelBlue != null)
			{
				colorPrefix = GetColorPrefixBlue();
				name = FormatTeamInfo(_teamModelBlue, colorPrefix);
			}
			else if (_fightModelBlue != null)
			{
				name = "#" + _fightModelBlue.Num;
			}

			NameBlue = name;
		}

		private void UpdateInfoRed()
		{
			string name = null;
			string colorPrefix = null;

			// Red follows the same order, but its prefix comes from GetColorPrefixRed.
			if (_teamModelRed != null)
			{
                colorPrefix = GetColorPrefixRed();
				name = FormatTeamInfo(_teamModelRed, colorPrefix);
			}
			else if (_fightModelRed != null)
			{
				name = "#" + _fightModelRed.Num;
			}

			NameRed = name;
		}

		private void UpdateInfoWinner()
		{
			if (WinnerTeamModel != null)
			{
				NameWinner = WinnerTeamModel.Name;
				// Ids compare as nullable longs, so a winner without an Id counts as blue when
				// TeamBlue is also null, and the same holds for red.
				BlueWon = WinnerTeamModel.Id == TeamBlue;
				RedWon = WinnerTeamModel.Id == TeamRed;
			}
			else 
			{
				NameWinner = null;
				BlueWon = false;
				RedWon = false;
			}
		}

		private void Assign(IFightModel model)
		{
			FightModel source = model as FightModel;

			// Only FightModel sources are copied; any other IFightModel leaves this instance
			// untouched, with no error.
			if (source == null)
				return;

			// Scalar fields go first, then references. A reference setter overwrites TeamBlue,
			// TeamRed, WinnerTeam or WinReasonId with the reference's Id whenever the reference
			// differs, so on a fresh clone an id survives only when the source's matching model is
			// null.
			Id = source.Id;
			ExtId = source.ExtId;
			ActivityId = source.ActivityId;
			DisciplineId = source.DisciplineId;
			TeamBlue = source.TeamBlue;
			TeamRed = source.TeamRed;
			FightBlue = source.FightBlue;
			FightRed = source.FightRed;
			WinnerTeam = source.WinnerTeam;
			ScoreBlue = source.ScoreBlue;
			ScoreRed = source.ScoreRed;
			AbsenceBlue = source.AbsenceBlue;
			AbsenceRed = source.AbsenceRed;
			WinReason = source.WinReason;
			WinReasonId = source.WinReasonId;
			Day = source.Day;
			Court = source.Court;
			Round = source.Round;
			TotalRounds = source.TotalRounds;
			Denominator = source.Denominator;
			NumRound = source.NumRound;
			Num = source.Num;
			NumInternal = source.NumInternal;
			ThirdPlace = source.ThirdPlace;
			IsDone = source.IsDone;
			IsActive = source.IsActive;
			// UID is copied too, so a clone carries the source's UID in place of the one its
			// constructor made.
			UID = source.UID;

			// References are assigned, not deep-copied, so this instance subscribes to the same
			// discipline, feeding bouts, teams and win reason as the source.
			Discipline = source.Discipline;
			FightModelBlue = source.FightModelBlue;
			FightModelRed = source.FightModelRed;
			TeamModelBlue = source.TeamModelBlue;
			TeamModelRed = source.TeamModelRed;
			WinnerTeamModel = source.WinnerTeamModel;
			WinReasonModel = source.WinReasonModel;
			ParentViewModel = source.ParentViewModel;
		}

		private FightModel Clone()
		{
			// The constructor wires the self-listener and a temporary UID, and Assign then copies
			// everything over, UID included.
			FightModel clone = new FightModel();
			clone.Assign(this);
			return clone;
		}
		#endregion

		#region IAssignable<IFightModel> Members
		void IAssignable<IFightModel>.Assign(IFightModel model)
		{
			Assign(model);
		}
		#endregion

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Both Clone entry points return the copy built by the private Clone.
		/// </summary>
		IFightModel ICloneable<IFightModel>.Clone()
		{
			return Clone();
		}
		#endregion

		#region IDataTransferObject Members
		object IDataTransferObject.GetFieldValue(string fieldName)
		{
			// Field access by name goes through one factory built for this type and shared by all
			// FightModel instances.
			return _dtoFactory.GetFieldValue(this, fieldName);
		}

		void IDataTransferObject.SetFieldValue(string fieldName, object value)
		{
			_dtoFactory.SetFieldValue(this, fieldName, value);
		}
		#endregion

		/// <summary>
		/// Backing fields for the stored values; their setters raise notifications only when the
		/// value actually changes.
		/// </summary>
		private long? _id;
		private long? _extId;
		private int _day;
		private int _court;
		private int _round;
		private int _totalRounds;
		private int _denominator;
		private int _numRound;
		private string _num;
		private string _numInternal;
		private bool _thirdPlace;
		private bool _isDone;
		private bool _isActive;
		private Guid _uid;

		/// <summary>
		/// Id fields kept in step with the reference models: TeamBlue, TeamRed, WinnerTeam and
		/// WinReasonId follow the model setters, and FightBlue and FightRed follow Id changes on
		/// the feeding bouts.
		/// </summary>
		private long? _teamBlue;
		private long? _teamRed;
		private long? _fightBlue;
		private long? _fightRed;
		private long? _winnerTeam;
		private int? _scoreBlue;
		private int? _scoreRed;
		private bool _absenceBlue;
		private bool _absenceRed;
		private string _winReason;
		private long? _winReasonId;
		private long? _disciplineId;
		private long? _activityId;

		private IDisciplineModel _discipline;
		private IFightModel _fightModelBlue;
		private IFightModel _fightModelRed;
		private ITeamModel _teamModelBlue;
		private ITeamModel _teamModelRed;
		private ITeamModel _winnerTeamModel;
		private IWinReasonModel _winReasonModel;

		/// <summary>
		/// Cached display strings and won flags, written by UpdateInfoBlue, UpdateInfoRed and
		/// UpdateInfoWinner.
		/// </summary>
		private string _numName_blue;
		private string _numName_red;
		private string _numName_winner;
		private bool _blueWon;
		private bool _redWon;

		private bool _isDetached;

		/// <summary>
		/// True only while the FightModelBlue setter sends its notifications, so the self-handler
		/// skips them.
		/// </summary>
		private bool _isChangingFightModelBlue;
		private IFightWinReasonModelProvider _parentViewModel;
		private bool _suppressProcessing;

		/// <summary>
		/// Идентификатор встречи. Если запись новая, то равен null 
		/// </summary>
		private static readonly string IdPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.Id); 

		/// <summary>
		/// Номер встречи для представления.
		/// На основе этого свойства формируется свойство <see cref="NumInternal"/>
		/// </summary>
		private static readonly string NumPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.Num); 
		/// <summary>
		/// Внутренний номер встречи
		/// </summary>
		private static readonly string NumInternalPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.NumInternal); 
		/// <summary>
		/// Количество очков команды, выступавшей в синем
		/// </summary>
		private static readonly string ScoreBluePropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.ScoreBlue); 
		/// <summary>
		/// Количество очков команды, выступавшей в красном
		/// </summary>
		private static readonly string ScoreRedPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.ScoreRed); 
		/// <summary>
		/// Идентификатор причина окончания встречи
		/// </summary>
		private static readonly string WinReasonIdPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.WinReasonId); 

		/// <summary>
		/// Ссылка на первый матч данной встречи
		/// </summary>
		private static readonly string FightModelBluePropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.FightModelBlue);
		/// <summary>
		/// Ссылка на второй матч данной встречи
		/// </summary>
		private static readonly string FightModelRedPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.FightModelRed);

		/// <summary>
		/// Команда в синем
		/// </summary>
		private static readonly string TeamModelBluePropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.TeamModelBlue);
		/// <summary>
		/// Команда в красном
		/// </summary>
		private static readonly string TeamModelRedPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.TeamModelRed); 
		/// <summary>
		/// Команда-победитель
		/// </summary>
		private static readonly string WinnerTeamModelPropertyNameInternal = ExpressionUtils.GetPropertyName<FightModel>(p => p.WinnerTeamModel);

		/// <summary>
		/// Фабрика объектов <see cref="IDataTransferObject"/>
		/// </summary>
		private static readonly IDataTransferObjectFactory _dtoFactory = new DataTransferObjectFactory(typeof(FightModel));
	}
}
