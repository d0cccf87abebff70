/*
 * An ObservableCollection of Rule rows under its own name, adding no members.
 */
using System.Collections.ObjectModel;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;

namespace SharePoint.Security.ConfigAnalyzer.Client.Models
{
    public class Rules : ObservableCollection<Rule>
    {
    }
}
