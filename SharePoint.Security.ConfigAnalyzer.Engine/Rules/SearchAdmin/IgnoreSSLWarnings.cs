/*
 * Passes when the farm's search service has its ignore-SSL-warnings flag turned off, and reports
 * the flag's value as True or False. Only the first search service found in the farm's service
 * list is examined.
 */
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.SearchAdmin
{
    public class IgnoreSSLWarnings : BaseRule
    {
        public IgnoreSSLWarnings()
        {
            RuleInfo = new RuleInfo()
            {
                Description = "Uncheck the Ignore SSL certificate name warnings in SSL Certificate Warning Configuration  (Central Administration > Application Management > Search Service > Farm-Level Search Settings)",
                Title = "Ignore SSL Warnings",
                ExpectedValue = "False"
            };
        }

        public override void Validate()
        {
            var farm = ObjectHelper.Farm;

            // If no service is a SearchService, the loop ends without setting Status or
            // CurrentValue, so both keep the values they had before this call.
            foreach (SPService farmService in farm.Services)
            {
                if (farmService is SearchService)
                {
                    var searchService = farmService as SearchService;
                    if (!searchService.IgnoreSSLWarnings)
                    {
                        Status = Status.Pass;
                    }
                    else
                    {
                        Status = Status.Fail;
                    }
                    // bool.ToString gives "True" or "False", so a pass shows the same text as
                    // ExpectedValue.
                    CurrentValue = searchService.IgnoreSSLWarnings.ToString();
                    // Stops at the first search service, so any later ones do not affect the
                    // result.
                    break;
                }
            }
        }
    }
}
