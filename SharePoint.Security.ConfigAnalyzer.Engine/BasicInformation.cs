/*
 * Gathers summary facts about the local SharePoint farm: the URL and port of the administration
 * web application's first site, that site's content database, each web application's Default-zone
 * URL and port, and the display names of the farm's servers. Every lookup goes through
 * ObjectHelper, so repeated calls reuse the same cached farm and administration web application
 * objects. WebAppInfo and ContentDatabaseInfo are plain carriers that hold the results as strings
 * and numbers, separate from the SharePoint objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine
{
    public class BasicInformation
    {
        public static WebAppInfo GetCentralAdminInfo()
        {
            var centralAdministrationWebApp = ObjectHelper.SPAdministrationWeb;

            // Guards the Sites[0] access below, so a missing administration web application or an
            // empty site collection gives InvalidOperationException instead of a null or index
            // error.
            if (centralAdministrationWebApp == null ||
                centralAdministrationWebApp.Sites == null ||
                centralAdministrationWebApp.Sites.Count == 0)
            {
                throw new InvalidOperationException("Could not find sites in web application");
            }

            //First site is the central administration site
            var centralAdministrationSite = centralAdministrationWebApp.Sites[0];

            // DisplayName is left unset here; only GetWebAppNames fills it.
            return new WebAppInfo
                        {
                            Port = centralAdministrationSite.Port,
                            Url = centralAdministrationSite.Url
                        };
        }

        public static ContentDatabaseInfo GetContentDBInfo()
        {
            var centralAdministrationWebApp = ObjectHelper.SPAdministrationWeb;

            if (centralAdministrationWebApp == null ||
                centralAdministrationWebApp.Sites == null ||
                centralAdministrationWebApp.Sites.Count == 0)
            {
                throw new InvalidOperationException("Could not find sites in web application");
            }

            //First site is the central administration site
            var centralAdministrationSite = centralAdministrationWebApp.Sites[0];

            // The database reported is the one that holds this first site.
            var contentDatabase = centralAdministrationSite.ContentDatabase;

            if (contentDatabase == null)
            {
                throw new InvalidOperationException(
                    "Could not find content database in central administration web site.");
            }

            // Status is stored as the enum member's name, so callers get plain text.
            return new ContentDatabaseInfo
                        {
                            Name = contentDatabase.Name,
                            Server = contentDatabase.Server,
                            Status = contentDatabase.Status.ToString()
                        };
        }


        /// <summary>
        ///     get list of web applications in the SP farm
        /// </summary>
        public static List<WebAppInfo> GetWebAppNames()
        {
            var result = new List<WebAppInfo>();

            // OfType keeps only the web services; the farm's other services are skipped.
            var spServices = ObjectHelper.Farm.Services.OfType<SPWebService>();

            foreach (SPWebService spWebService in spServices)
            {
                var webApplications = spWebService.WebApplications;

                foreach (SPWebApplication webApp in webApplications)
                {
                    Uri uri = webApp.GetResponseUri(SPUrlZone.Default);
                    result.Add(new WebAppInfo
                                    {
                                        DisplayName = webApp.Name,
                                        Port = uri.Port,
                                        Url = Microsoft.SharePoint.Utilities.SPHttpUtility.NoEncode(uri)
                                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Return a List of the Farm Servers
        /// </summary>
        public static List<string> GetFarmInfo()
        {
            var farm = ObjectHelper.Farm;

            var farmInfo = new List<string>();

            // Names are added in the order the farm enumerates its servers, with no filtering.
            foreach (SPServer server in farm.Servers)
            {
                farmInfo.Add(server.DisplayName);
            }

            return farmInfo;
        }
    }

    /// <summary>
    /// Holds one web application's address; Port repeats the port inside Url as a number.
    /// </summary>
    public class WebAppInfo
    {
        public string Url { get; set; }

        public int Port { get; set; }

        public string DisplayName { get; set; }
    }

    public class ContentDatabaseInfo
    {
        public string Server { get; set; }

        public string Name { get; set; }

        public string Status { get; set; }
    }
}
