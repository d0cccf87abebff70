/*
 * Fails when the diagnostics trace log folder is on the Windows system drive. It expands a single
 * leading environment variable in the configured path, takes the drive prefix from
 * Environment.SystemDirectory, and compares the two ignoring case. CurrentValue receives the
 * expanded path.
 */
using System;
using System.Linq;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Microsoft.SharePoint.Administration;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Diagnostic
{
    public class LoggingTraceFileLocation : BaseRule
    {
        public LoggingTraceFileLocation()
        {
            // ExpectedValue includes the drive, for example "Should not be on system drive C:"
            // when SystemDirectory is C:\Windows\system32.
            this.RuleInfo = new RuleInfo
                                {
                                    Title = "Logging trace file location",
                                    Description = "Ensure Trace log files are configured to a Non-system drive Diagnostic Logging (Central Admin > Monitoring> Diagnostic Logging > Metrics.aspx)",
                                    ExpectedValue = "Should not be on system drive " +
                                                    Environment.SystemDirectory.Split("\\".ToArray())[0]
                                };
        }

        public override void Validate()
        {
            var diagnostics = ObjectHelper.Diagnostics;
            string path = diagnostics.LogLocation;

            if (path.Contains("%"))
            {
                // Only a single leading variable is expanded; if it is unset, it formats as empty
                // and only the remainder of the path is kept.
                var splittedLoc = path.Split("%".ToArray());
                if (splittedLoc.Count() == 3)
                {
                    path = string.Format("{0}{1}", Environment.GetEnvironmentVariable(splittedLoc[1]), splittedLoc[2]);
                }
            }

            // Example: C:
            var sysDrive = Environment.SystemDirectory.Split("\\".ToArray())[0];

            // Drive letters ignore case, so "c:\logs" is on the system drive "C:".
            if (path.StartsWith(sysDrive, StringComparison.InvariantCultureIgnoreCase))
            {
                Status = Status.Fail;
            }
            else
            {
                Status = Status.Pass;
            }

            CurrentValue = path;
        }
    }
}
