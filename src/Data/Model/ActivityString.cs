/*
 * Represents an activity reference that can be built from a packed numeric ID or from a dotted
 * text path (sport path, optional "Команды", activity name) and resolves either form to a sport
 * and activity through the IActivityService in the default service container. Instances are
 * interned in two static concurrent caches, one keyed by ID and one by case-insensitive text, so
 * the implicit conversions from ulong and string return shared objects. Equality compares IDs and
 * falls back to text only when this object's ID is zero. The service must be registered before the
 * first conversion, since both constructors call it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Services;


namespace GaldeDex.Data.Model
{
    internal class ActivityString : IActivityString
    {
        private static readonly StringComparison DefaultComparison
            = StringComparison.CurrentCultureIgnoreCase;
        private static readonly StringComparer DefaultComparer
            = StringComparer.CurrentCultureIgnoreCase;

        private IActivityItem _activity;
        private ulong _id;
        private bool _isTeam;
        private bool _isKnownActivityString;
        private ISportItem _sport;
        private string _value;
        /// <summary>
        /// Under contention GetOrAdd may run the factory more than once for one key, but only one
        /// instance is stored and returned to every caller.
        /// </summary>
        private static readonly ConcurrentDictionary<ulong, ActivityString>
            _activityStringIdCache = new ConcurrentDictionary<ulong, ActivityString>();
        private static readonly Func<ulong, ActivityString>
            _activityStringIdFactory = Create;
        /// <summary>
        /// The case-insensitive comparer makes "A.B" and "a.b" share one instance, whose Value
        /// keeps the spelling that was added first.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ActivityString>
            _activityStringValueCache = new ConcurrentDictionary<string, ActivityString>(DefaultComparer);
        private static readonly Func<string, ActivityString>
            _activityStringValueFactory = Create;


        /// <summary>
        /// A null ActivityString throws NullReferenceException here instead of converting to 0.
        /// </summary>
        public static implicit operator ulong(ActivityString value)
        {
            return value.ID;
        }

        public static implicit operator ActivityString(ulong id)
        {
            return _activityStringIdCache.GetOrAdd(id, _activityStringIdFactory);
        }

        public static implicit operator string(ActivityString value)
        {
            return value.Value;
        }

        /// <summary>
        /// ConcurrentDictionary rejects a null key, so a null string throws ArgumentNullException
        /// before any construction.
        /// </summary>
        public static implicit operator ActivityString(string value)
        {
            return _activityStringValueCache.GetOrAdd(value, _activityStringValueFactory);
        }


        /// <summary>
        /// Decodes the packed layout: for 0x0103002A the team bit is set, the sport is (0x0103002A
        /// &amp; 0xFF0000) &gt;&gt; 16 = 3 and the activity is 0x2A = 42. If the sport or activity
        /// is unknown, the ID is kept but Value stays null and IsKnownActivityString false.
        /// </summary>
        private ActivityString(ulong id)
        {
            this._id = id;
            this._isTeam = (id & ActivityConstants.TEAM_FLAG) != 0;

            ulong sportId = (id & ActivityConstants.SPORT_MASK) >> 16;
            IActivityService s = ServiceContainer.Default.GetService<IActivityService>();
            this._sport = s.GetSportItem(sportId);
            if (this._sport == null)
                return;

            ulong activityId = id & ActivityConstants.ACTIVITY_MASK;
            this._activity = !this._sport.Activities.IsNullOrEmpty<IActivityItem>()
                ? this._sport.Activities.Find((a) => { return a.ID == activityId; })
                : null;
            if (this._activity == null)
                return;

            this._isKnownActivityString = true;
            // Value is built last because GetActivityStringValue reads both the sport and the
            // activity.
            this._value = this.GetActivityStringValue();
        }

        /// <summary>
        /// Tries ever longer dot-joined prefixes as sport paths, shortest first: for
        /// "A.B.Команды.C.D" it tries "A", then "A.B"; if "A.B" is a sport, "Команды" sets the team
        /// flag and "C.D" is looked up as the activity name.
        /// </summary>
        private ActivityString(string value)
        {
            if (value == null)
                throw new ArgumentNullException(value);

            this._value = value;


            string[] s = value.Split(new[] { '.' });
            if (s.Length == 0) return;

            IActivityService sr = ServiceContainer.Default
                .GetService<IActivityService>();
            int i = 0;
            string s1 = string.Empty;
            string s2 = string.Empty;
            while (i < s.Length)
            {
                // s1 is empty only for the first segment, so later segments are joined back with
                // dots.
                s2 = s2 + s1 + s[i++];
                this._sport = sr.GetSportItem(s2);
                if (this._sport != null)
                    break;
                s1 = ".";
            }
            if (this._sport == null)
                return;

            // When the sport path uses up every segment, no activity is set, so the object is
            // unknown even though Value keeps the text.
            if (i < s.Length)
            {
                if (string.Equals(s[i], "Команды", DefaultComparison))
                {
                    i++;
                    this._isTeam = true;
                }
                if (i < s.Length)
                {
                    // The rest is joined back, so discipline names may contain dots; the match is
                    // case-insensitive.
                    string activityName = string.Join(".", s.Skip(i).ToArray());
                    this._activity = !this._sport.Activities.IsNullOrEmpty<IActivityItem>()
                        ? this._sport.Activities.Find((sa) => { return string.Equals(sa.Name, activityName, DefaultComparison); })
                        : null;
                }
            }
            this._isKnownActivityString = this._activity != null;
            if (!this._isKnownActivityString)
                return;
            // Packs the same layout the ulong constructor decodes, e.g. team, sport 3, activity 42
            // gives 0x0103002A; an unresolved string keeps ID 0.
            this._id = (this._isTeam ? ActivityConstants.TEAM_FLAG : 0x0)
                | (this._sport.ID << 16)
                | this._activity.ID;
        }


        public IActivityItem ActivityItem
        {
            get { return this._activity; }
        }

        public GaldeDex.DataObjects.Model.IActivityModel Activity { get; set; }

        public ulong ID
        {
            get { return this._id; }
        }

        public bool IsKnownActivityString
        {
            get { return this._isKnownActivityString; }
        }

        public bool IsTeam
        {
            get { return this._isTeam; }
        }

        internal ISportItem Sport
        {
            get { return this._sport; }
        }

        public string Value
        {
            get { return this._value; }
        }

        private static ActivityString Create(ulong id)
        {
            return new ActivityString(id);
        }

        private static ActivityString Create(string value)
        {
            return new ActivityString(value);
        }

        /// <summary>
        /// Returns "&lt;sport path&gt;.[Команды.]&lt;name&gt;", using the activity name when set,
        /// else the sport name; sport path "A.B", team and activity "C" give "A.B.Команды.C".
        /// </summary>
        private string GetActivityStringValue()
        {
            IBaseActivityItem activityStringSegment;
            string s;
            if (this._activity != null)
            {
                activityStringSegment = this._activity;
            }
            else if (this._sport != null)
            {
                activityStringSegment = this._sport;
            }
            else
            {
                return null;
            }
            s = this._isTeam ? "Команды." : string.Empty;
            GaldeDex.Services.IActivityService activityService
                = ServiceContainer.Default.GetService<GaldeDex.Services.IActivityService>();
            return string.Format("{0}.{1}{2}"
                , activityService.GetSportIdPath(this._sport.ID)
                , s, activityStringSegment.Name);
        }

        /// <summary>
        /// Only the ID is hashed, so every unresolved string-built object (ID 0) shares one hash
        /// and Equals tells them apart by text.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ActivityString);
        }

        public bool Equals(ActivityString obj)
        {
            // A null argument is never equal. An object built from an unknown
            // id may have a null Value, which is compared as text as well.
            if (ReferenceEquals(obj, null))
                return false;
            // ID 0 leaves text as the only identity; otherwise the IDs alone decide and Value is
            // ignored.
            if (this.ID == 0)
                return string.Equals(this.Value, obj.Value, DefaultComparison);
            return this.ID == obj.ID;
        }

        public static bool Equals(ActivityString first, ActivityString second)
        {
            // Because == calls this method, a null left operand is handled here.
            if (ReferenceEquals(first, null))
                return ReferenceEquals(second, null);
            return first.Equals(second);
        }

        public static bool operator ==(ActivityString first, ActivityString second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ActivityString first, ActivityString second)
        {
            return !Equals(first, second);
        }
    }
}
