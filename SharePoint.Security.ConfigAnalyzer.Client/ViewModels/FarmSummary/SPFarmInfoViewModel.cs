/*
 * Plain holder grouping one Central Administration entry and one content database entry with lists
 * of web applications and farm servers.
 */
using System.Collections.Generic;

namespace SharePoint.Security.ConfigAnalyzer.Client.ViewModels.FarmSummary
{
    public class SPFarmInfoViewModel
    {
    public    CentralAdminViewModel CentralAdminVM { get; set; }
    public    List<WebAppViewModel> WebAppVM { get; set; }
    public ContentDBViewModel ContentDatabaseVM { get;  set; }

    public List<FarmServersViewModel> FarmServersVM { get; set; }
    }
}
