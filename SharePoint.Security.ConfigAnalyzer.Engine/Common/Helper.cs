/*
 * Shared lookups for the rules: whether a path lies on the system drive, and a flat list of the
 * web applications under the farm's web services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Common
{
    public static class Helper
    {
        public static bool OnSystemDrive(string location)
        {
            // Example %CommonProgramFiles%\microsoft shared
            if (location.Contains("%"))
            {
                // Splitting on % gives exactly three parts only when a single variable leads the
                // path (empty, name, remainder); other shapes, such as two variables, are left
                // unexpanded.
                var splittedLoc = location.Split("%".ToArray());
                if (splittedLoc.Count() == 3)
                {
                    location = string.Format("{0}{1}", Environment.GetEnvironmentVariable(splittedLoc[1]), splittedLoc[2]);
                }
            }

            // Example C:\path
            var currentDrive = Environment.SystemDirectory.Split(":".ToArray())[0];
            // Only the text before the first colon is compared, ignoring case, so C:\Windows and
            // c:\logs match, while a UNC path has no colon, keeps its whole text and returns
            // false.
            var logDrive = location.Split(":".ToArray())[0];

            return logDrive.Equals(currentDrive, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Walks each SPWebService in the farm and collects their web applications into one list,
        /// which is empty when none exist.
        /// </summary>
        public static List<SPWebApplication> GetWebApps()
        {
            List<SPWebApplication> webapps = new List<SPWebApplication>();

            SPFarm spFarm = ObjectHelper.Farm;

            foreach (var spService in spFarm.Services)
            {
                if (spService is SPWebService)
                {
                    SPWebService spWebService = (SPWebService)spService;
                    foreach (SPWebApplication webApplication in spWebService.WebApplications)
                    {
                        webapps.Add(webApplication);
                    }
                }
            }

            return webapps;
        }
    }
}
