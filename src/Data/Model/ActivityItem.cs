/*
 * Concrete model classes for the activity data: a sport owns a list of activities, each activity
 * owns an ordered collection of place/value point entries plus exit and win point totals, and both
 * sport and activity inherit the shared ID and name fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace GaldeDex.Data.Model
{
    internal class ActivityPoint : IPoint
    {
        private int plc;
        private int val;


        public int Place
        {
            get { return this.plc; }
            set { this.plc = value; }
        }

        public int Value
        {
            get { return this.val; }
            set { this.val = value; }
        }
    }


    /// <summary>
    /// Being a Collection&lt;IPoint&gt;, it keeps insertion order and accepts duplicate places,
    /// with no lookup by place.
    /// </summary>
    internal class PointCollection : System.Collections.ObjectModel
        .Collection<IPoint>, IPointCollection
    {
        public PointCollection()
            : base()
        {
        }
        
        
        private int exp;
        private int win;


        public int ExitPoints
        {
            get { return this.exp; }
            set { this.exp = value; }
        }

        public int WinPoints
        {
            get { return this.win; }
            set { this.win = value; }
        }

    }


    internal class ActivityItem : BaseActivityItem, IActivityItem
    {
        internal ActivityItem()
        {
            // Points is created here and has a private setter, so outside code fills this
            // collection rather than replacing it.
            this.Points = new PointCollection();
        }


        private bool cod;
        private IPointCollection ptstbl;


        public bool InvertColors
        {
            get { return this.cod; }
            set { this.cod = value; }
        }

        public IPointCollection Points
        {
            get { return this.ptstbl; }
            private set { this.ptstbl = value; }
        }
    }


    internal class SportItem : BaseActivityItem, ISportItem
    {
        private List<IActivityItem> acts;


        /// <summary>
        /// There is no default list, so Activities is null until assigned; ActivityString checks
        /// for null or empty before searching it.
        /// </summary>
        public List<IActivityItem> Activities
        {
            get { return this.acts; }
            set { this.acts = value; }
        }
    }
}
