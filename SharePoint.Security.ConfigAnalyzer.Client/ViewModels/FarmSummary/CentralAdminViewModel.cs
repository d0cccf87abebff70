/*
 * Plain holder for a Central Administration site's URL and version text.
 */
using System;

namespace SharePoint.Security.ConfigAnalyzer.Client.ViewModels.FarmSummary
{
    public class CentralAdminViewModel
    {
        public string URL { get; set; }
        public string Version { get; set; }
    }
}
