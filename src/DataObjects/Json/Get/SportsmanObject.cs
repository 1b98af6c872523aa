/*
 * Carries one athlete's record as read from JSON: names, birth date, sex code, club and region
 * details, qualifications, trainers and verification state. It also holds links to a sport
 * discipline and, for team events, a team. Newtonsoft.Json fills only members tagged with
 * JsonProperty, using the key in each tag, so FIO has no tag and is neither read from nor written
 * to JSON. All values sit in the BindableBase property store, and setters notify bindings of
 * changes.
 */
using System;
using System.Diagnostics;
using DevExpress.Mvvm;
using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Get
{
    /// <summary>
    /// Спортсмен
    /// </summary>
    [DebuggerDisplay("Sportsman Id={Id}, FIO={FIO}, Birthdate={Birthdate}, SportDisciplineId={SportDisciplineId}, IsActive={IsActive}")]
    [JsonObject(MemberSerialization.OptIn)]
    public class SportsmanObject : BindableBase
    {
        #region .ctors

        /// <summary>
        /// Every property starts unset, so reference and nullable getters return null and IsActive
        /// returns false until JSON or a caller assigns a value.
        /// </summary>
        public SportsmanObject()
        {
            Init();
        }
        #endregion

        #region Props

        #region [+][public][prop] DateTime? Birthdate    
        /// <summary>
        /// Nullable, so an absent or null "birthdate" stays null. Newtonsoft.Json parses ISO 8601
        /// date strings into the DateTime by default.
        /// </summary>
        [JsonProperty("birthdate")]
        public DateTime? Birthdate
        {
            get => GetProperty(() => Birthdate);
            set => SetProperty(() => Birthdate, value);
        }
        #endregion
        #region [+][public][prop] string Club     
        /// <summary>
        /// Club, Country, Department, FedOkrug and Region are free text taken straight from their
        /// lowercase keys, and each is null when its key is absent.
        /// </summary>
        [JsonProperty("club")]
        public string Club
        {
            get => GetProperty(() => Club);
            set => SetProperty(() => Club, value);
        }
        #endregion
        #region [+][public][prop] string Country    
        [JsonProperty("country")]
        public string Country
        {
            get => GetProperty(() => Country);
            set => SetProperty(() => Country, value);
        }
        #endregion
        #region [+][public][prop] string Department    
        [JsonProperty("department")]
        public string Department
        {
            get => GetProperty(() => Department);
            set => SetProperty(() => Department, value);
        }
        #endregion
        #region [+][public][prop] string FedOkrug    
        [JsonProperty("fedokrug")]
        public string FedOkrug
        {
            get => GetProperty(() => FedOkrug);
            set => SetProperty(() => FedOkrug, value);
        }
        #endregion
        #region [+][public][prop] string Firstname     
        /// <summary>
        /// Firstname, Lastname and Surname each come from their own key and are stored separately.
        /// </summary>
        [JsonProperty("firstname")]
        public string Firstname
        {
            get => GetProperty(() => Firstname);
            set => SetProperty(() => Firstname, value);
        }
        #endregion
        #region [+][public][prop] string FirstTrainer     
        /// <summary>
        /// FirstTrainer and Trainer1 to Trainer3 are four independent text fields, and a missing
        /// key leaves its field null.
        /// </summary>
        [JsonProperty("firsttrainer")]
        public string FirstTrainer
        {
            get => GetProperty(() => FirstTrainer);
            set => SetProperty(() => FirstTrainer, value);
        }
        #endregion
        #region [+][public][prop] long? Id    
        [JsonProperty("id")]
        public long? Id
        {
            // Nullable, so JSON without "id" leaves it null rather than 0.
            get => GetProperty(() => Id);
            set => SetProperty(() => Id, value);
        }
        #endregion
        #region [+][public][prop] string Info     
        [JsonProperty("info")]
        public string Info
        {
            get => GetProperty(() => Info);
            set => SetProperty(() => Info, value);
        }
        #endregion
        #region [+][public][prop] bool IsActive    
        /// <summary>
        /// A plain bool, so a record without "is_active" reads as false, the same as an explicitly
        /// inactive one.
        /// </summary>
        [JsonProperty("is_active")]
        public bool IsActive
        {
            get => GetProperty(() => IsActive);
            set => SetProperty(() => IsActive, value);
        }
        #endregion
        #region [+][public][prop] string Lastname    
        [JsonProperty("lastname")]
        public string Lastname
        {
            get => GetProperty(() => Lastname);
            set => SetProperty(() => Lastname, value);
        }
        #endregion
        #region [+][public][prop] string Location    
        /// <summary>
        /// The C# name differs from the JSON key: Location is bound to "place".
        /// </summary>
        [JsonProperty("place")]
        public string Location
        {
            get => GetProperty(() => Location);
            set => SetProperty(() => Location, value);
        }
        #endregion
        #region [+][public][prop] string Note    
        [JsonProperty("note")]
        public string Note
        {
            get => GetProperty(() => Note);
            set => SetProperty(() => Note, value);
        }
        #endregion
        #region [+][public][prop] string Region    
        [JsonProperty("region")]
        public string Region
        {
            get => GetProperty(() => Region);
            set => SetProperty(() => Region, value);
        }
        #endregion
        #region [+][public][prop] string Sex     
        /// <summary>
        /// Bound to the "sex_id" key and held as text.
        /// </summary>
        [JsonProperty("sex_id")]
        public string Sex
        {
            get => GetProperty(() => Sex);
            set => SetProperty(() => Sex, value);
        }
        #endregion
        #region [+][public][prop] long? SportDisciplineId    
        /// <summary>
        /// Nullable long read from "sport_discipl_id". Only the number is held, and no discipline
        /// object is attached here.
        /// </summary>
        [JsonProperty("sport_discipl_id")]
        public long? SportDisciplineId
        {
            get => GetProperty(() => SportDisciplineId);
            set => SetProperty(() => SportDisciplineId, value);
        }
        #endregion
        #region [+][public][prop] string SportQualif    
        /// <summary>
        /// SportQualif and TechQualif are kept as raw strings from JSON, with no parsing into
        /// levels.
        /// </summary>
        [JsonProperty("sportqualif")]
        public string SportQualif
        {
            get => GetProperty(() => SportQualif);
            set => SetProperty(() => SportQualif, value);
        }
        #endregion
        #region [+][public][prop] string Surname     
        /// <summary>
        /// Surname is bound to the "sername" key, so the JSON must use that exact spelling for the
        /// value to load.
        /// </summary>
        [JsonProperty("sername")]
        public string Surname
        {
            get => GetProperty(() => Surname);
            set => SetProperty(() => Surname, value);
        }
        #endregion
        #region [+][public][prop] string TechQualif    
        [JsonProperty("techqualif")]
        public string TechQualif
        {
            get => GetProperty(() => TechQualif);
            set => SetProperty(() => TechQualif, value);
        }
        #endregion
        #region [+][public][prop] string Trainer1    
        [JsonProperty("trainer1")]
        public string Trainer1
        {
            get => GetProperty(() => Trainer1);
            set => SetProperty(() => Trainer1, value);
        }
        #endregion
        #region [+][public][prop] string Trainer2     
        [JsonProperty("trainer2")]
        public string Trainer2
        {
            get => GetProperty(() => Trainer2);
            set => SetProperty(() => Trainer2, value);
        }
        #endregion
        #region [+][public][prop] string Trainer3    
        [JsonProperty("trainer3")]
        public string Trainer3
        {
            get => GetProperty(() => Trainer3);
            set => SetProperty(() => Trainer3, value);
        }
        #endregion
        #region [+][public][prop] long? VerifyState    
        /// <summary>
        /// Nullable, so records without "verifystate" stay null instead of reading as 0.
        /// </summary>
        [JsonProperty("verifystate")]
        public long? VerifyState
        {
            get => GetProperty(() => VerifyState);
            set => SetProperty(() => VerifyState, value);
        }
        #endregion

        /// <summary>
        /// Id команды (только для спортсменов из командных зачетов)
        /// </summary>
        [JsonProperty("team_id")]
        public long? TeamId
        {
            // Nullable, so an absent "team_id" stays null and can be told apart from a team id of
            // 0.
            get => GetProperty(() => TeamId);
            set => SetProperty(() => TeamId, value);
        }

        #region [+][public][prop] string FIO    
        /// <summary>
        /// Has no JsonProperty, so under opt-in serialization it is filled only by code that sets
        /// it and is left out of JSON output. Its getter returns null until then.
        /// </summary>
        public string FIO
        {
            get => GetProperty(() => FIO);
            set => SetProperty(() => FIO, value);
        }
        #endregion
        
        void BuildFIO()
        {
            
        }
        #endregion


        #region Methods    

        #region [+][internal][method] bool IsMan    
        internal bool IsMan()
        {
            
            return false;
        }
        #endregion
        #region [+][internal][method] bool IsWoman    
        internal bool IsWoman()
        {
            
            return false;
        }
        #endregion
                        
        #endregion

        void Init()
        {            
        }
    }
}
