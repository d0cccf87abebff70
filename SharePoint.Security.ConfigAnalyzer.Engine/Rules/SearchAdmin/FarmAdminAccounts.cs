/*
 * Checks that the Farm Administrators group has between one and a configured maximum number of
 * members. The constructor reads that maximum from the IdealFarmAdminCount application setting and
 * shows it in the expected value. Validate counts the group's users under elevated privileges and
 * compares the count with the maximum.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;


namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.SearchAdmin
{
    class FarmAdminAccounts : BaseRule
    {
        private string idealFarmAdminCount;
        /// <summary>
        /// Stays 0 when the setting is absent; then no count can meet the pass test, which also
        /// requires at least one admin.
        /// </summary>
        private int intFarmAdminCount;

        public FarmAdminAccounts()
        {
            idealFarmAdminCount = ConfigurationSettings.AppSettings["IdealFarmAdminCount"];
            if (idealFarmAdminCount != null)
            {
                // Convert.ToInt16 throws for text that is not a whole number or lies outside the
                // short range, so a bad setting makes construction fail.
                intFarmAdminCount = Convert.ToInt16(idealFarmAdminCount);
            }

            // ExpectedValue shows the maximum plus one, so a setting of 3 reads "< 4".
            RuleInfo = new RuleInfo()
            {
                Description = "Ensure application uses the lowest number of Farm Administrators",
                Title = "Farm Admin Accounts",
                ExpectedValue = string.Format("< {0}", (intFarmAdminCount + 1).ToString())
            };
        }

        public override void Validate()
        {

            var farmAdminCount = 0;
            List<SPUser> farmAdminList = new List<SPUser>();
            
            SPSecurity.RunWithElevatedPrivileges(delegate()
            {
                using (var site = SPAdministrationWebApplication.Local.Sites[0])
                using (var web = site.AllWebs[0])
                {
                    var farmAdmins = web.SiteGroups["Farm Administrators"];
                    foreach (SPUser user in farmAdmins.Users)
                    {
                        farmAdminList.Add(user);
                    }
                    // The count is copied out of the delegate through the captured local.
                    farmAdminCount = farmAdminList.Count();
                }


            });
            // Example: with the setting at 3, counts from 1 to 3 pass, while 0 or 4 fail.
            if (farmAdminCount <= intFarmAdminCount && farmAdminCount > 0)
            {
                Status = Status.Pass;
            }
            else
            {
                Status = Status.Fail;
            }
            CurrentValue = farmAdminCount.ToString();
        }
    }
}
