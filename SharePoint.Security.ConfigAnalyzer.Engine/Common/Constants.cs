/*
 * Defines the names and report metadata of the four antivirus rules. Each string constant is used
 * both as a dictionary key and as the Title of its entry. The static constructor fills RuleInfos
 * before it is first read, and each antivirus rule's constructor looks up its entry, so the keys
 * here and the constants those constructors use must stay in step.
 */
using System.Collections.Generic;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Common
{
    public static class Constants
    {
        /// <summary>
        /// These are const, so they are compiled into callers, and reading them alone does not run
        /// the static constructor.
        /// </summary>
        public const string AntiVirusDownloadScanEnabled = "DownloadScanEnabled";
        public const string AntiVirusUploadScanEnabled = "UploadScanEnabled";
        public const string AntiVirusCleaningEnabled = "CleaningEnabled";
        public const string AntiVirusAllowDownload = "AllowDownload";

        /// <summary>
        /// Keyed by rule name; the antivirus rule constructors look up these keys. Adding a
        /// duplicate key throws during static setup.
        /// </summary>
        public static Dictionary<string, RuleInfo> RuleInfos;

        /// <summary>
        /// An exception here surfaces as TypeInitializationException and leaves Constants unusable
        /// for the rest of the process, so every antivirus rule constructor would then fail.
        /// </summary>
        static Constants()
        {
            RuleInfos = new Dictionary<string, RuleInfo>();

            // Each ExpectedValue is the exact CurrentValue text the matching rule writes when it
            // passes, "Enabled" or "Not Enabled".
            RuleInfos.Add(AntiVirusDownloadScanEnabled, new RuleInfo
                                                            {
                                                                Description = "Scan documents on download",
                                                                ExpectedValue = "Enabled",
                                                                Title = AntiVirusDownloadScanEnabled
                                                            });

            RuleInfos.Add(AntiVirusUploadScanEnabled, new RuleInfo
                                                            {
                                                                Description = "Scan documents on upload",
                                                                ExpectedValue = "Enabled",
                                                                Title = AntiVirusUploadScanEnabled
                                                            });

            RuleInfos.Add(AntiVirusCleaningEnabled, new RuleInfo
                                                            {
                                                                Description = "Is Antivirus cleaning enabled ",
                                                                ExpectedValue = "Enabled",
                                                                Title = AntiVirusCleaningEnabled
                                                            });


            // Unlike the other three entries, the expected value is "Not Enabled", because
            // AllowDownload passes only when the setting is off.
            RuleInfos.Add(AntiVirusAllowDownload, new RuleInfo
                                                            {
                                                                Description = "Antivirus allows download",
                                                                ExpectedValue = "Not Enabled",
                                                                Title = AntiVirusAllowDownload
                                                            });
        }
    }
}
