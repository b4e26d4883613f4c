namespace WeldeLia.Androids.Model
{
    /// <summary>
    /// Guideline modify DNS wifi model.
    /// </summary>
    public class GuidelineModifyDnsWifiModel : BaseClass
    {
        /// <summary>
        /// Init this instance.
        /// </summary>
        public GuidelineModifyDnsWifiModel()
        {
        }

        /// <summary>
        /// Gets or sets the heading.
        /// </summary>
        /// <value>The heading.</value>
        public string Heading { get; set; }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the image drawable identifier.
        /// </summary>
        /// <value>The image drawable identifier.</value>
        public int ImageDrawableId { get; set; }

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
