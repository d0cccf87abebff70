/*
 * Contract for a single check that records its own outcome when Validate runs.
 */
namespace SharePoint.Security.ConfigAnalyzer.Engine.Base
{
    public interface IRule
    {
        void Validate();
    }
}
