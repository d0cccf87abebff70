/*
 * Names the group for miscellaneous checks; it sets only a title and description and adds no
 * behaviour of its own beyond BaseRuleSet.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Others
{
    public class OtherRulesSet : BaseRuleSet
    {
        public OtherRulesSet()
        {
            Title = "Misc";
            Description = "Misc. security rules which do not fit into other categories";
        }
    }
}
