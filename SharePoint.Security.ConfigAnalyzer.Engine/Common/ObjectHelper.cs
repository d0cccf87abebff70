/*
 * Caches the SharePoint administration objects that the rules and BasicInformation read, each in a
 * static field filled on first access. Each property uses ??, so the first non-null result is kept
 * for the life of the process and later reads get that same object. AvSettings and FormsService go
 * through Farm, so reading them also caches the farm. PreFetch reads every property once so the
 * loading cost is paid up front, and records how long that took.
 */
using System.Diagnostics;
using Microsoft.Office.InfoPath.Server.Administration;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Publishing.Administration;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Common
{
    public static class ObjectHelper
    {
        #region fields

        private static SPFarm _farm;
        private static SPAntivirusSettings _avSettings;
        private static ContentDeploymentConfiguration _cdConfiguration;
        private static SPDiagnosticsService _diagnostics;
        private static SPUsageManager _usageManager;
        private static FormsService _formsService;
        private static SPAdministrationWebApplication _spAdministrationWeb;

        #endregion
        
        // put everything in one method
        public static void PreFetch()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            var farm = ObjectHelper.Farm;
            var avSettings = ObjectHelper.AvSettings;
            var cdConfig = ObjectHelper.CDConfiguration;
            var diagnostics = ObjectHelper.Diagnostics;
            var usageManager = ObjectHelper.UsageManager;
            var formsService = ObjectHelper.FormsService;
            var spAdministrationWeb = ObjectHelper.SPAdministrationWeb;

            // The int cast truncates, so a 2.9-second load is stored as 2.
            TimeTaken = (int)stopWatch.Elapsed.TotalSeconds;
            stopWatch.Stop();
        }

        #region properties

        /// <summary>
        /// Whole seconds taken by the last PreFetch call; zero until PreFetch runs.
        /// </summary>
        public static int TimeTaken { get; set; }

        public static SPFarm Farm
        {
            // A null result is not stored, so each read retries the lookup until one succeeds.
            get { return _farm ?? (_farm = SPFarm.Local); }
        }

        public static SPAntivirusSettings AvSettings
        {
            // Taken from the farm's SPWebService; the same settings object is then reused by all
            // four antivirus rules.
            get { return _avSettings ?? (_avSettings = Farm.Services.GetValue<SPWebService>().AntivirusSettings); }
        }

        public static ContentDeploymentConfiguration CDConfiguration
        {
            get { return _cdConfiguration ?? (_cdConfiguration = ContentDeploymentConfiguration.GetInstance()); }
        }

        public static SPDiagnosticsService Diagnostics
        {
            get { return _diagnostics ?? (_diagnostics = SPDiagnosticsService.Local); }
        }

        public static SPUsageManager UsageManager
        {
            get { return _usageManager ?? (_usageManager = SPUsageManager.Local); }
        }

        public static FormsService FormsService
        {
            get
            {
                return _formsService ?? 
                    (_formsService = ObjectHelper.Farm.Services.GetValue<FormsService>(""));
            }
        }

        public static SPAdministrationWebApplication SPAdministrationWeb
        {
            get
            {
                return _spAdministrationWeb ?? 
                    (_spAdministrationWeb = SPAdministrationWebApplication.Local);
            }
        }

        #endregion
    }
}
