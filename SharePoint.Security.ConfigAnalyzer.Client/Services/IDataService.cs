/*
 * Declares one method that gives the client a list of rule sets.
 */
using System.Collections.Generic;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;

namespace SharePoint.Security.ConfigAnalyzer.Client.Services
{
    public interface IDataService
    {
        List<BaseRuleSet> GetRules();
    }
}
