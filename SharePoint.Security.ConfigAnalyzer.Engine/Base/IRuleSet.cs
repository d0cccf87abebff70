/*
 * Contract for a group of checks: SetUp receives a namespace string and Validate runs the group.
 */
namespace SharePoint.Security.ConfigAnalyzer.Engine.Base
{
    public interface IRuleSet
    {
        void Validate();
        void SetUp(string nameSpace);
    }
}
