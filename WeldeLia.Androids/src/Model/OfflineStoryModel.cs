namespace WeldeLia.Androids.Model
{
    /// <summary>
    /// Row model for a story saved offline. The two public fields hold list UI state, not story
    /// data.
    /// </summary>
    public class OfflineStoryModel : BaseClass
    {
        /// <summary>
        /// identify is checked story, default is false
        /// </summary>
        public bool IsCheckedOfflineStory;

        /// <summary>
        /// identify is show CheckBox story, default is false
        /// </summary>
        public bool IsShowCheckBoxOfflineStory;

        /// <summary>
        /// initial parameterless
        /// </summary>
        public OfflineStoryModel()
        {
        }

        /// <summary>
        /// Gets or sets the story's name off line.
        /// </summary>
        /// <value>The name off line.</value>
        public string StoryName { get; set; }

        /// <summary>
        /// Gets or sets the number of chapters.
        /// </summary>
        /// <value>The number of chapters.</value>
        public int NumberOfChapter { get; set; }

        /// <summary>
        /// Gets or sets the story's path off line.
        /// </summary>
        /// <value>The story's path off line.</value>
        public string StoryPath { get; set; }

        /// <summary>
        /// Gets or sets the story's image path off line.
        /// </summary>
        /// <value>The story's image path off line.</value>
        public string ImageStoryPath { get; set; }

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
