using System;

namespace WeldeLia.Androids.Model
{
    /// <summary>
    /// Version model.
    /// </summary>
    public class VersionModel : BaseClass 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeldeLia.Androids.Model.VersionModel"/> class.
        /// </summary>
        public VersionModel()
        {
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public string version
        {
            // Property names are lower case, likely so they match keys in the update payload one
            // to one. Renaming them may stop them from being filled in.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="WeldeLia.Androids.Model.VersionModel"/> isupdate.
        /// </summary>
        /// <value><c>true</c> if isupdate; otherwise, <c>false</c>.</value>
        public bool isupdate
        {
            // When true, an update is on offer; linkupdate holds where to get it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the linkupdate.
        /// </summary>
        /// <value>The linkupdate.</value>
        public string linkupdate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the idversion.
        /// </summary>
        /// <value>The idversion.</value>
        public string idversion
        {
            get;
            set;
        }

        /// <summary>
        /// Dispose the specified disposing.
        /// </summary>
        /// <param name="disposing">disposing</param>
        public override void Dispose(bool disposing)
        {
            // Only the base class does any release work. The disposing branch adds nothing.
            base.Dispose(disposing);

            if (disposing)
            {
            }
        }
    }
}
