/*
 * Outcome a check reports: failed, passed, or InConclusive when a person must judge the result.
 */
namespace SharePoint.Security.ConfigAnalyzer.Engine.Common
{
    public enum Status
    {
        Fail,
        Pass,
        InConclusive
    }

}
