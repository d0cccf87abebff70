// Stand-in for the SharePoint server object model (Microsoft.SharePoint): site collections, webs,
// groups and users as plain data read from the farm file (see Farm.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        public SPSite()
        {
        }

        /// <summary>
        /// Opens the site collection of that URL anywhere in the local farm.
        /// </summary>
        public SPSite(string url)
        {
            var site = SPFarm.Local.WebApplications.SelectMany(w => w.Sites).FirstOrDefault(s => s.Url == url);
            if (site == null)
            {
                throw new FileNotFoundException("No site collection at " + url);
            }
            Url = site.Url;
            Port = site.Port;
            ContentDatabase = site.ContentDatabase;
            AllWebs = site.AllWebs;
        }

        public string Url { get; set; }

        public int Port { get; set; }

        public SPContentDatabase ContentDatabase { get; set; }

        public List<SPWeb> AllWebs { get; set; }

        /// <summary>
        /// The root web.
        /// </summary>
        public SPWeb OpenWeb()
        {
            return AllWebs[0];
        }

        /// <summary>
        /// Nothing to release: the stand-in holds plain data.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SPWeb : IDisposable
    {
        public string Url { get; set; }

        public List<SPUser> Users { get; set; }

        public SPGroupCollection SiteGroups { get; set; }

        public void Dispose()
        {
        }
    }

    public class SPGroupCollection : List<SPGroup>
    {
        public SPGroup this[string name]
        {
            get { return this.First(g => g.Name == name); }
        }
    }

    public class SPGroup
    {
        public string Name { get; set; }

        public List<SPUser> Users { get; set; }
    }

    public class SPUser
    {
        public string LoginName { get; set; }

        public bool IsSiteAdmin { get; set; }
    }

    public static class SPSecurity
    {
        public static void RunWithElevatedPrivileges(Action code)
        {
            code();
        }
    }
}

namespace Microsoft.SharePoint.Utilities
{
    public static class SPHttpUtility
    {
        public static string NoEncode(object value)
        {
            return value.ToString();
        }
    }
}
