using DevExpress.Mvvm;

namespace GaldeDex.Model {
    /// <summary>
    /// Auto-properties raise no change notification despite the BindableBase base, so a view will
    /// not see updates made after binding.
    /// </summary>
    public class ActivityModelItem : BindableBase {
        public ActivityModelItem() {
        }

        /// <summary>
        /// Nullable, so an item can exist before it has a stored activity id.
        /// </summary>
        public long? ActivityId {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set;  }

        /// <summary>
        /// Gets or sets the number of requests.
        /// </summary>
        /// <value>The number of requests.</value>
        public int RequestCount { get; set; }

        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        /// <value>The total count.</value>
        public int TotalCount { get; set;  }

        /// <summary>
        /// Gets or sets the number of men.
        /// </summary>
        /// <value>The number of men.</value>
        public int ManCount { get; set;  }

        /// <summary>
        /// Gets or sets the number of women.
        /// </summary>
        /// <value>The number of women.</value>
        public int WomenCount { get; set;  }
    }
}
