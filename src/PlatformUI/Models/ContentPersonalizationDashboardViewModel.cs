namespace EPiServer.Personalization.Content.UI.PlatformUI.Models
{
    public class ContentPersonalizationDashboardViewModel
    {
        /// <summary>
        /// The manager page shown in the frame.
        /// </summary>
        public string FrameSource { get; set; }
    }
}
