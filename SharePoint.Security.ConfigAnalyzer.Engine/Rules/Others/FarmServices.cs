/*
 * Lists, for each server in the farm, the service instances that are neither Disabled nor Offline,
 * and builds one multi-line text in CurrentValue. The rule makes no pass or fail decision itself.
 * It always ends as InConclusive, so whoever reads the report decides whether the number of
 * running services is acceptable.
 */
using System;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Others
{
    public class FarmServices : BaseRule
    {
        public FarmServices()
        {
            RuleInfo = new RuleInfo()
            {
                Title = "Farm Services",
                Description = "Services running on different farm nodes",
                ExpectedValue = "Should have limited number of services running on farm"
            };
        }

        public override void Validate()
        {
            var farm = ObjectHelper.Farm;

            CurrentValue = string.Empty;
            foreach (SPServer farmMember in farm.Servers)
            {
                // CurrentValue is appended to, so it begins with a newline; each Validate starts
                // it afresh above.
                CurrentValue += Environment.NewLine + string.Format("Services on {0}:", farmMember.Name);
                foreach (SPServiceInstance spServiceInstance in farmMember.ServiceInstances)
                {
                    // Instances in any other status, such as Online or Provisioning, are listed
                    // with that status.
                    if (spServiceInstance.Status != SPObjectStatus.Disabled
                        && spServiceInstance.Status != SPObjectStatus.Offline)
                    {
                        // Example: a server named SRV1 gives a "Services on SRV1:" line, then one
                        // line per listed instance, each in the form "TypeName-[Status:Online]".
                        CurrentValue += Environment.NewLine + string.Format("{0}-[Status:{1}]", spServiceInstance.TypeName, spServiceInstance.Status);
                    }
                }
            }

            // Set after the loop, so even a farm with no servers reports InConclusive, with an
            // empty CurrentValue.
            Status = Status.InConclusive;
        }
    }
}
