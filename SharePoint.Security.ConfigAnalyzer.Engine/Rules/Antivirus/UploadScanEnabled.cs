/*
 * Passes when the farm scans documents on upload, reading the cached antivirus settings from
 * ObjectHelper and writing "Enabled" or "Not Enabled" to match the ExpectedValue text in
 * Constants.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Antivirus
{
    public class UploadScanEnabled : BaseRule
    {
        public UploadScanEnabled()
        {
            // Throws KeyNotFoundException here if the key is absent.
            this.RuleInfo = Constants.RuleInfos[Constants.AntiVirusUploadScanEnabled];
        }

        public override void Validate()
        {
            var avSettings = ObjectHelper.AvSettings;

            if (avSettings.UploadScanEnabled)
            {
                Status = Status.Pass;
                CurrentValue = "Enabled";
            }
            else
            {
                Status = Status.Fail;
                CurrentValue = "Not Enabled";
            }
        }
    }
}
