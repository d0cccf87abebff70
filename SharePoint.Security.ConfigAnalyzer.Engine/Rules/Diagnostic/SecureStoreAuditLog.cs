/*
 * Checks whether auditing is on for the farm's Secure Store service application. It finds the
 * service by its TypeName, then the one application whose TypeName matches, and reads the
 * AuditEnabled property by reflection, allowing public or non-public access. The class is
 * internal, yet BaseRuleSet.SetUp still finds it, because GetTypes returns every type in the
 * assembly.
 */
using System;
using System.Linq;
using System.Reflection;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Microsoft.SharePoint.Administration;
using Microsoft.Office.SecureStoreService.Server;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Diagnostic
{
    class SecureStoreAuditLog : BaseRule
    {
        public SecureStoreAuditLog()
        {
            this.RuleInfo = new RuleInfo
                                {
                                    Title = "Secure Store Service Audit Log",
                                    Description = "Secure Store Service Audit Log should be turned on (Central Admin > Manage Service Application > ServiceApplication.aspx)",
                                    ExpectedValue = "True"
                                };
        }

        public override void Validate()
        {
            SPFarm farm = ObjectHelper.Farm;
            // Null if no service has this type name, and then there is no application either.
            var sss = farm.Services.Where(s => s.TypeName == "Secure Store Service").FirstOrDefault();
            // SingleOrDefault throws InvalidOperationException when two applications share this
            // type name; under BaseRuleSet.Validate the rule then becomes InConclusive with the
            // error text.
            var ssa = sss == null ? null : (from a in sss.Applications.ToList()
                                            where a.TypeName.Equals("Secure Store Service Application")
                                            select a).SingleOrDefault();
            // When no matching application is found, neither Status nor CurrentValue is set.
            if (ssa is SecureStoreServiceApplication)
            {
                SecureStoreServiceApplication sssa = (ssa as SecureStoreServiceApplication);
                var property = sssa.GetType().GetProperty("AuditEnabled", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                bool auditEnabled = (bool)property.GetValue(sssa, null);

                if (auditEnabled)
                {
                    Status = Status.Pass;
                    CurrentValue = auditEnabled.ToString();
                }
                else
                {
                    Status = Status.Fail;
                    CurrentValue = auditEnabled.ToString();
                }
            }
        }
    }
}
