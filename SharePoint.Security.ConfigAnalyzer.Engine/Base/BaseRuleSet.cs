using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Base
{
    public class BaseRuleSet : IRuleSet
    {
        public string Title { get; set; }

        /// <summary>
        ///     Overall rule set etermine the status based on status of all the rules combined together
        /// </summary>
        public Status OverAllStatus
        {
            get
            {
                if (Rules != null)
                {
                    if (Rules.Any(c => c.Status == Status.Fail))
                    {
                        return Status.Fail;
                    }

                    if (Rules.All(c => c.Status == Status.Pass))
                    {
                        return Status.Pass;
                    }

                    return Status.InConclusive;
                }

                return Status.InConclusive;
            }
        }

        public string Description { get; set; }

        public List<BaseRule> Rules { get; set; }

        /// <summary>
        /// One failing rule does not stop the others: its exception becomes an InConclusive status
        /// with the error text as the value. Rules must be set by SetUp first, or the loop throws.
        /// </summary>
        public virtual void Validate()
        {
            foreach (var r in Rules)
            {
                try
                {
                    r.Validate();
                }
                catch (Exception ex)
                {
                    r.Status = Status.InConclusive;
                    r.CurrentValue = string.Format("Error occurred while trying to fetch value. Error: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Loads up rules of the types in the same namespace with base rule.
        /// </summary>
        public virtual void SetUp(string nameSpace)
        {
            Rules = new List<BaseRule>();

            // finds all available Rules.
            var ruleTypes = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsSubclassOf(typeof(BaseRule)) && t.Namespace == nameSpace);
            
            foreach (var type in ruleTypes)
            {
                // creates instance of the Rule and then add to the process collection
                var baseRule = (BaseRule)Activator.CreateInstance(type);
                Rules.Add(baseRule);
            }
        }
    }
}
