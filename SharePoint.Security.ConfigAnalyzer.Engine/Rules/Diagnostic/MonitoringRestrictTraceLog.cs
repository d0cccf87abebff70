/*
 * Passes when the diagnostics service limits how much disk space trace logs may use; it reads the
 * cached service from ObjectHelper and builds its RuleInfo inline.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using SharePoint.Security.ConfigAnalyzer.Engine.Rules.Diagnostic;
using Microsoft.SharePoint.Administration;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Diagnostic
{
    public class MonitoringRestrictTraceLog : BaseRule
    {
        public MonitoringRestrictTraceLog()
        {
            this.RuleInfo = new RuleInfo
                                {
                                    Title = "Trace log Disk Usage",
                                    Description = "Restrict Trace Log disk space usage setting under Diagnostic Logging should be turned on Central Admin > Monitoring> Diagnostic Logging > Metrics.aspx",
                                    ExpectedValue = "True"
                                };
        }

        public override void Validate()
        {
            // An exception while reading the service propagates out of Validate; under
            // BaseRuleSet.Validate the rule then becomes InConclusive with the error text.
            var diagnostics = ObjectHelper.Diagnostics;

            if (diagnostics.LogMaxDiskSpaceUsageEnabled)
            {
                Status = Status.Pass;
            }
            else
            {
                Status = Status.Fail;
            }

            // Written as "True" or "False", the same text form as ExpectedValue, whichever branch
            // ran.
            CurrentValue = diagnostics.LogMaxDiskSpaceUsageEnabled.ToString();
        }
    }
}
