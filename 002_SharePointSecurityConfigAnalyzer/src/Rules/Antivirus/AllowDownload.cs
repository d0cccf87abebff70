using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Antivirus
{
    public class AllowDownload : BaseRule
    {
        public AllowDownload()
        {
            // The key must exist in Constants.RuleInfos or the constructor throws
            // KeyNotFoundException.
            this.RuleInfo = Constants.RuleInfos["AllowDownload"];
        }

        public override void Validate()
        {
            var avSettings = ObjectHelper.AvSettings;

            // Passes only when the farm setting is true; any other value is Fail.
            if (avSettings.AllowDownload)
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
