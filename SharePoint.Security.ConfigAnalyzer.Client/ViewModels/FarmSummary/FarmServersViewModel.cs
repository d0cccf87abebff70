/*
 * Plain holder for the name of one farm server.
 */
namespace SharePoint.Security.ConfigAnalyzer.Client.ViewModels.FarmSummary
{
    public class FarmServersViewModel
    {
        public string ServerName { get; set; }
    }
}
