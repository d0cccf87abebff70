/*
 * Gets the rule sets from a new RuleEngine and calls SetUp on each, passing the namespace of that
 * set's own runtime type, before returning the list; every call repeats this work.
 */
using System.Collections.Generic;
using SharePoint.Security.ConfigAnalyzer.Engine; 
using SharePoint.Security.ConfigAnalyzer.Engine.Base;

namespace SharePoint.Security.ConfigAnalyzer.Client.Services
{
    class ActualDataService : IDataService
    {
        public List<BaseRuleSet> GetRules()
        {
            var ruleFactory = new RuleEngine();
            List<BaseRuleSet> ruleSetList = ruleFactory.GetRuleSets();
            foreach (var ruleSet in ruleSetList)
            {

                ruleSet.SetUp(ruleSet.GetType().Namespace);
            }

            return ruleSetList;

        }
    }
}
