/*
 * Abstract base for one configuration check: concrete rules supply RuleInfo, and their Validate
 * override sets Status and CurrentValue.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Base
{
    public abstract class BaseRule : IRule
    {
        public RuleInfo RuleInfo { get; set; }

        public string CurrentValue { get; set; }

        public Status Status { get; set; }

        public abstract void Validate();
    }
}
