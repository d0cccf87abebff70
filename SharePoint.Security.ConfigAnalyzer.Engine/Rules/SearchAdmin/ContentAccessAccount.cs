/*
 * Checks that the search crawl account is not a member of the Farm Administrators group. Validate
 * first scans the farm services for search services and reads the default gathering account of a
 * search application. Under elevated privileges it then opens the first web of the first Central
 * Administration site collection and compares that account with each member of the group. A match
 * flag set inside the delegate decides Pass or Fail, and the account name appears in the message
 * either way.
 */
using System;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.SearchAdmin
{
    public class ContentAccessAccount : BaseRule
    {
        public ContentAccessAccount()
        {
            RuleInfo = new RuleInfo()
            {
                Description = "Ensure that default content access account is not a member of farm administrators (Shared Services Administration: > Search Administration > Default content access account)",
                Title = "Content Access Account",
                ExpectedValue = "Account used should not be a Farm Admin"
            };
        }

        public override void Validate()
        {
            // Stays empty when the farm has no search service or no search application; the
            // message then shows empty brackets.
            var defaultGatheringAccount = string.Empty;
            var farm = ObjectHelper.Farm;

            foreach (SPService farmService in farm.Services)
            {
                if (farmService is SearchService)
                {
                    var searchService = farmService as SearchService;
                    // The break leaves only this inner loop, so just the first application of each
                    // search service is read. When several search services exist, the last one
                    // visited supplies the account.
                    foreach (SPServiceApplication serviceApplication in searchService.SearchApplications)
                    {
                        var searchServiceApplication = serviceApplication as SearchServiceApplication;

                        var content = new Content(searchServiceApplication);
                        defaultGatheringAccount = content.DefaultGatheringAccount;
                        break;
                    }
                }
            }
            var isFarmAdmin = false;
            // The site and web are opened inside the delegate so they use the elevated identity;
            // the captured isFarmAdmin carries the result out.
            SPSecurity.RunWithElevatedPrivileges(delegate()
            {
                using (var site = SPAdministrationWebApplication.Local.Sites[0])
                using (var web = site.AllWebs[0])
                {
                    // The group is looked up by its display name in the first web of the Central
                    // Administration site collection.
                    var farmAdmins = web.SiteGroups["Farm Administrators"];
                    foreach (SPUser user in farmAdmins.Users)
                    {
                        // Login names are compared ignoring case, so DOMAIN\crawl and domain\Crawl
                        // count as the same account.
                        if (user.LoginName.Equals(defaultGatheringAccount, StringComparison.InvariantCultureIgnoreCase))
                        {
                            isFarmAdmin = true;
                            break;
                        }
                    }
                }
            });
            if (isFarmAdmin)
            {
                Status = Status.Fail;
                CurrentValue = string.Format("Content access account [{0}] is a Farm Admin", defaultGatheringAccount);
            }
            else
            {
                Status = Status.Pass;
                CurrentValue = string.Format("Content access account [{0}] is not a Farm Admin", defaultGatheringAccount);
            }
        }
    }
}
