/*
 * Report writer contract: summary pairs and rule rows go in, and a result string, such as a file
 * path, comes out.
 */
using System.Collections.Generic;

namespace SharePoint.Security.DocHelpers.ExportFormats
{
    public interface IExportFormat
    {
        string Export(IEnumerable<KeyValuePair<string, string>> summaryInfo, IEnumerable<RuleData> ruleData);
    }
}
