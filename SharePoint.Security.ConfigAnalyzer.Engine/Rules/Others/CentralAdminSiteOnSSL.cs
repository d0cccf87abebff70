/*
 * Passes when the URL of the first site collection in the Central Administration web application
 * begins with an https scheme, and records that URL either way.
 */
using System;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Others
{
    public class CentralAdminSiteOnSSL : BaseRule
    {
        public CentralAdminSiteOnSSL()
        {
            RuleInfo = new RuleInfo()
            {
                Title = "Central Admin site must be on SSL (HTTPS)",
                Description = "Central Admin site must be on SSL (HTTPS)",
                ExpectedValue = "Should be on HTTPS"
            };
        }

        public override void Validate()
        {
            var webApplication = ObjectHelper.SPAdministrationWeb;
            var site = webApplication.Sites[0];
            var url = site.Url;
            // The URL string is already held, so the site can be disposed before the comparison.
            site.Dispose();
            // Only the all-lowercase and all-uppercase spellings of the prefix match; any other
            // mix of case gives Fail.
            if (url.StartsWith("https://") || url.StartsWith("HTTPS://"))
            {
                Status = Status.Pass;
            }
            else
            {
                Status = Status.Fail;
            }
            CurrentValue = string.Format("Admin URL is {0}", url);
        }
    }
}
