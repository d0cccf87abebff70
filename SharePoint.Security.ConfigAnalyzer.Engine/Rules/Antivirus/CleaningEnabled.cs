/*
 * Passes when farm antivirus cleaning is on, reading the cached settings from ObjectHelper and
 * writing "Enabled" or "Not Enabled" to match the ExpectedValue text in Constants.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Antivirus
{
    public class CleaningEnabled : BaseRule
    {
        public CleaningEnabled()
        {
            // Throws KeyNotFoundException here if the key is absent.
            this.RuleInfo = Constants.RuleInfos[Constants.AntiVirusCleaningEnabled];
        }

        public override void Validate()
        {
            var avSettings = ObjectHelper.AvSettings;

            if (avSettings.CleaningEnabled)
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
