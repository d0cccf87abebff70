/*
 * Names the group for search administration checks; it sets only a title and description and adds
 * no behaviour of its own beyond BaseRuleSet.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.SearchAdmin
{
    public class SearchAdminRuleSet : BaseRuleSet
    {
        public SearchAdminRuleSet()
        {
            Title = "Search Administation";
            Description = "Search administation Rules";
        }
    }
}
