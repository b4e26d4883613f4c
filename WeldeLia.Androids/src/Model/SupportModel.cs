/*
 * Holds one help tip: its text and the subheading it is grouped under. The constructor copies
 * SubHeading and Heading before initializers run, so Id and Value start null.
 */
namespace WeldeLia.Androids.Model
{
    public class SupportModel : BaseClass
    {
        public SupportModel() { Id = SubHeading; Value = Heading; }
        public string Id { get; set; }
        public string Value { get; set; }
        public string Heading { get; set; }
        public string SubHeading { get; set; }
                       
        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
            }
        }
    }
}
