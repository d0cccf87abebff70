/*
 * Passes when the farm's diagnostics service has event log flood protection turned on; this rule
 * builds its RuleInfo inline instead of taking it from Constants.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Microsoft.SharePoint.Administration;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Diagnostic
{
    public class EventLogFloodProtection : BaseRule
    {
        public EventLogFloodProtection()
        {
            this.RuleInfo = new RuleInfo
                                {
                                    Title = "Event log flood protection",
                                    Description = "Event Log Flood Protection is turned on (Central Admin > Diagnostic Logging > Metrics.aspx)",
                                    ExpectedValue = "True"
                                };
        }

        public override void Validate()
        {
            // An exception while reading the service propagates out of Validate; under
            // BaseRuleSet.Validate the rule then becomes InConclusive.
            var diagnostics = ObjectHelper.Diagnostics;

            if (diagnostics.EventLogFloodProtectionEnabled)
            {
                Status = Status.Pass;
            }
            else
            {
                Status = Status.Fail;
            }

            // Written as "True" or "False", the same text form as ExpectedValue, whichever branch
            // ran.
            CurrentValue = diagnostics.EventLogFloodProtectionEnabled.ToString();
        }
    }
}
