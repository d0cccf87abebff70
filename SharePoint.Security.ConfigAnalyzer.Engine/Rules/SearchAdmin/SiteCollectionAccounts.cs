/*
 * Counts site collection administrators across every site collection of every web application
 * under the farm's web services. It passes when the total lies between one and a configured
 * maximum. The constructor reads that maximum from the IdealSiteCollectionAdminCount setting.
 * Validate opens each site collection's web by URL, counts the users flagged as site admins, and
 * logs any site where access is denied. A denied site adds a note to the result instead of
 * stopping the run.
 */
using System;
using System.Configuration;
using log4net;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.SearchAdmin
{
    public class SiteCollectionAccounts : BaseRule
    {
        private string idealSiteCollectionAdminCount;
        /// <summary>
        /// Stays 0 without the setting, and then the pass test can never hold.
        /// </summary>
        private int intSiteAdminCount;

        public SiteCollectionAccounts()
        {
            idealSiteCollectionAdminCount = ConfigurationSettings.AppSettings["IdealSiteCollectionAdminCount"];
            if (idealSiteCollectionAdminCount != null)
            {
                // A value that is not a whole number, or lies outside the short range, throws here
                // during construction.
                intSiteAdminCount = Convert.ToInt16(idealSiteCollectionAdminCount);
            }

            RuleInfo = new RuleInfo()
            {
                Description = "Ensure the SharePoint application has the lowest number of Site Collection Adminisrator Accounts",
                Title = "Site Collection Administrators",
                ExpectedValue = string.Format("< {0}", (intSiteAdminCount + 1).ToString())
            };
        }

        public override void Validate()
        {
            var log = Logger.Log;
            // Holds the URL being processed so the access-denied log can name it. It is set before
            // the site is opened, so a failure while opening still logs the site URL.
            string siteName = string.Empty;
            var siteCollectionAdmins = 0;
            var spFarm = ObjectHelper.Farm;
            var accessIssue = string.Empty;
            foreach (SPService spService in spFarm.Services)
            {
                if (spService is SPWebService)
                {
                    var webService = spService as SPWebService;
                    foreach (SPWebApplication application in webService.WebApplications)
                    {
                        var sites = application.Sites;
                        foreach (SPSite site in sites)
                        {
                            // Only UnauthorizedAccessException is handled: the site is logged and
                            // skipped. Any other exception ends Validate after finally has
                            // disposed the site.
                            try
                            {
                                siteName = site.Url;
                                // A separate SPSite is opened from the URL and disposed by the
                                // using block. The enumerated site is disposed in finally whether
                                // or not this part succeeds.
                                using (var siteCollection = new SPSite(site.Url))
                                using (var web = siteCollection.OpenWeb())
                                {
                                    siteName = web.Url;
                                    // The total is summed across site collections, so a person who
                                    // is admin of two site collections adds two.
                                    foreach (SPUser user in web.Users)
                                    {
                                        if (user.IsSiteAdmin)
                                        {
                                            siteCollectionAdmins++;
                                        }
                                    }
                                }
                            }
                            catch (UnauthorizedAccessException)
                            {
                                log.Error("Site Collection Administrators Rule - Access denied for : " + siteName);
                                // The same note is appended once, however many sites were denied.
                                accessIssue = ". Refer log file for sites with Access Issues";
                            }
                            finally
                            {
                                site.Dispose();
                            }
                        }
                    }
                }
            }
            // Example: with the setting at 3 and two site collections holding 2 and 1 admins, the
            // total of 3 passes; one more admin anywhere makes 4 and fails.
            if (siteCollectionAdmins <= intSiteAdminCount && siteCollectionAdmins > 0)
            {
                Status = Status.Pass;
            }
            else
            {
                Status = Status.Fail;
            }

            // A count that skipped denied sites still decides the status, and the text then reads,
            // for example, "2. Refer log file for sites with Access Issues".
            CurrentValue = siteCollectionAdmins.ToString() + accessIssue;
        }
    }   
}
