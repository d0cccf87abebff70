/*
 * Plain holder for a web application's URL, name and port, all as text.
 */
namespace SharePoint.Security.ConfigAnalyzer.Client.ViewModels.FarmSummary
{
    public class WebAppViewModel
    {
        public string URL { get; set; }
        public string Name { get; set; }

        public string Port { get; set; }
    }
}
