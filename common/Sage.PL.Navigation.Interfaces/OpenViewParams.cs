namespace Sage.PL.Navigation.Interfaces
{
    /// <summary>
    /// How a view is opened in the application's view area.
    /// </summary>
    public class OpenViewParams
    {
        /// <summary>Key of the view: a view with the same key already open is brought forward.</summary>
        public string ViewType { get; set; }

        public string Title { get; set; }

        public bool OpenFullScreen { get; set; }

        /// <summary>Opens another view even if one with the same key is open.</summary>
        public bool OpenNewIfExists { get; set; }

        public bool ShowProgressControl { get; set; }

        /// <summary>Delay in milliseconds before the progress control shows.</summary>
        public int ProgressDelay { get; set; }
    }
}
