// Stand-in for the SharePoint server object model (Microsoft.SharePoint.Administration), which
// needs a SharePoint farm. The farm is a plain data holder read from the XML file that the
// environment variable SPFARM names; stubs/farm.xml is a sample farm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Office.InfoPath.Server.Administration;
using Microsoft.Office.Server.Search.Administration;

namespace Microsoft.SharePoint.Administration
{
    public class SPFarm
    {
        private static SPFarm local;

        /// <summary>
        /// Read once from the file named by SPFARM; null when SPFARM is unset, as outside a farm.
        /// </summary>
        public static SPFarm Local
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("SPFARM");
                if (local == null && !string.IsNullOrEmpty(path))
                {
                    using (var stream = File.OpenRead(path))
                    {
                        local = (SPFarm)new XmlSerializer(typeof(SPFarm)).Deserialize(stream);
                    }
                }
                return local;
            }
        }

        [XmlArrayItem(typeof(SPService)), XmlArrayItem(typeof(SPWebService)), XmlArrayItem(typeof(SPDiagnosticsService)),
         XmlArrayItem(typeof(SearchService)), XmlArrayItem(typeof(FormsService))]
        public SPServiceCollection Services { get; set; }

        public List<SPServer> Servers { get; set; }

        public List<string> ManagedAccounts { get; set; }

        /// <summary>
        /// Every web application of the farm's web services.
        /// </summary>
        internal IEnumerable<SPWebApplication> WebApplications
        {
            get { return Services.OfType<SPWebService>().SelectMany(s => s.WebApplications); }
        }
    }

    public class SPServiceCollection : List<SPService>
    {
        public T GetValue<T>() where T : SPService
        {
            return GetValue<T>(string.Empty);
        }

        /// <summary>
        /// The service of type T with that name, null when there is none.
        /// </summary>
        public T GetValue<T>(string name) where T : SPService
        {
            return this.OfType<T>().FirstOrDefault(s => (s.Name ?? string.Empty) == name);
        }
    }

    public class SPService
    {
        public string Name { get; set; }

        public string TypeName { get; set; }

        [XmlArrayItem(typeof(SPServiceApplication)),
         XmlArrayItem(typeof(Microsoft.Office.SecureStoreService.Server.SecureStoreServiceApplication))]
        public List<SPServiceApplication> Applications { get; set; }
    }

    public class SPServiceApplication
    {
        public string TypeName { get; set; }
    }

    public class SPWebService : SPService
    {
        [XmlArrayItem(typeof(SPWebApplication)), XmlArrayItem(typeof(SPAdministrationWebApplication))]
        public List<SPWebApplication> WebApplications { get; set; }

        public SPAntivirusSettings AntivirusSettings { get; set; }

        public string DefaultDatabaseUsername { get; set; }

        public string DefaultDatabasePassword { get; set; }
    }

    public class SPAntivirusSettings
    {
        public bool DownloadScanEnabled { get; set; }

        public bool UploadScanEnabled { get; set; }

        public bool CleaningEnabled { get; set; }

        public bool AllowDownload { get; set; }
    }

    public class SPDiagnosticsService : SPService
    {
        public static SPDiagnosticsService Local
        {
            get { return SPFarm.Local.Services.GetValue<SPDiagnosticsService>(); }
        }

        public bool EventLogFloodProtectionEnabled { get; set; }

        public bool LogMaxDiskSpaceUsageEnabled { get; set; }

        public string LogLocation { get; set; }
    }

    public class SPUsageManager
    {
        public static SPUsageManager Local
        {
            get { return new SPUsageManager(); }
        }
    }

    /// <summary>
    /// This stub has only the Default zone, while SharePoint's SPUrlZone also has Intranet,
    /// Internet, Custom and Extranet.
    /// </summary>
    public enum SPUrlZone
    {
        Default
    }

    /// <summary>
    /// This stub has only these three states, while SharePoint's SPObjectStatus also has states
    /// such as Provisioning, Unprovisioning, Upgrading and Patching.
    /// </summary>
    public enum SPObjectStatus
    {
        Online,
        Disabled,
        Offline
    }

    public class SPWebApplication
    {
        public string Name { get; set; }

        public string Url { get; set; }

        public SPApplicationPool ApplicationPool { get; set; }

        public List<SPSite> Sites { get; set; }

        public List<string> BlockedFileExtensions { get; set; }

        /// <summary>
        /// The zone argument is ignored here, and the URI is always built from Url, whereas
        /// SharePoint resolves the URL of the zone that is asked for through the alternate access
        /// mappings.
        /// </summary>
        public Uri GetResponseUri(SPUrlZone zone)
        {
            return new Uri(Url);
        }
    }

    /// <summary>
    /// The Central Administration web application, found among the web applications of the
    /// farm's web services.
    /// </summary>
    public class SPAdministrationWebApplication : SPWebApplication
    {
        public static SPAdministrationWebApplication Local
        {
            get
            {
                return SPFarm.Local.WebApplications.OfType<SPAdministrationWebApplication>().FirstOrDefault();
            }
        }
    }

    public class SPApplicationPool
    {
        public Guid Id { get; set; }

        public string DisplayName { get; set; }
    }

    public class SPContentDatabase
    {
        public string Name { get; set; }

        public string Server { get; set; }

        public SPObjectStatus Status { get; set; }
    }

    public class SPServer
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public List<SPServiceInstance> ServiceInstances { get; set; }
    }

    public class SPServiceInstance
    {
        public string TypeName { get; set; }

        public SPObjectStatus Status { get; set; }
    }

    public class SPFarmManagedAccountCollection
    {
        private readonly SPFarm farm;

        public SPFarmManagedAccountCollection(SPFarm farm)
        {
            this.farm = farm;
        }

        public int Count
        {
            get { return farm.ManagedAccounts.Count; }
        }
    }
}
