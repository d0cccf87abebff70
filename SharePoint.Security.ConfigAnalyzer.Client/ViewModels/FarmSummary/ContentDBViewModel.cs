/*
 * Plain holder for a content database's name, status, site collection count and warning level, all
 * as text.
 */
namespace SharePoint.Security.ConfigAnalyzer.Client.ViewModels.FarmSummary
{
    public class ContentDBViewModel
    {
        public string DBName { get; set; }
        public string Status { get; set; }
        public string SiteCollectionCount { get; set; }
        public string SiteCollectionWarningLevel { get; set; }
    }
}
