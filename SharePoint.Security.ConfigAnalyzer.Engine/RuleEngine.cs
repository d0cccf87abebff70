/*
 * Finds rule set types by reflection over this assembly and creates instances of them; it neither
 * calls SetUp nor runs Validate on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine
{
    public class RuleEngine
    {
        public List<BaseRuleSet> GetRuleSets()
        {
            var ruleSets = new List<BaseRuleSet>();

            // IsSubclassOf matches derived types at any depth, and the order is whatever GetTypes
            // returns.
            var ruleSetTypes = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsSubclassOf(typeof(BaseRuleSet)));

            foreach (var type in ruleSetTypes)
            {
                // WebApplicationRuleSet is matched by simple type name and created once per web
                // application, with that SPWebApplication passed to its constructor; when there
                // are no web applications it is left out entirely.
                if (type.Name == "WebApplicationRuleSet")
                {
                    var webApps = Helper.GetWebApps();
                    foreach (var webApplication in webApps)
                    {
                        BaseRuleSet baseRuleSet = (BaseRuleSet) Activator.CreateInstance(type, webApplication);
                        ruleSets.Add(baseRuleSet);                        
                    }
                }
                else
                {
                    // creates instance of the RuleSet
                    var baseRuleSet = (BaseRuleSet)Activator.CreateInstance(type);
                    ruleSets.Add(baseRuleSet);
                }
            }
            return ruleSets;
        }
    }
}
