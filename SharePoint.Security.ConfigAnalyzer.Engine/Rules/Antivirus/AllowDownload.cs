/*
 * Fails when the farm antivirus setting lets users download infected documents; it reads the
 * cached settings from ObjectHelper and writes "Enabled" or "Not Enabled" as CurrentValue.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Antivirus
{
    public class AllowDownload : BaseRule
    {
        public AllowDownload()
        {
            // The indexer throws KeyNotFoundException if the key is absent, so construction fails.
            this.RuleInfo = Constants.RuleInfos[Constants.AntiVirusAllowDownload];
        }

        public override void Validate()
        {
            var avSettings = ObjectHelper.AvSettings;

            // Letting users download infected documents fails; blocking them passes.
            if (avSettings.AllowDownload)
            {
                Status = Status.Fail;
                CurrentValue = "Enabled";
            }
            else
            {
                Status = Status.Pass;
                CurrentValue = "Not Enabled";
            }
        }
    }
}
