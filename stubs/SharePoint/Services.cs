// Stand-in for the service applications of the SharePoint server object model: search, secure
// store, forms and content deployment, as plain data read from the farm file (see Farm.cs).
using System.Collections.Generic;
using Microsoft.SharePoint.Administration;

namespace Microsoft.Office.Server.Search.Administration
{
    public class SearchService : SPService
    {
        public bool IgnoreSSLWarnings { get; set; }

        public List<SearchServiceApplication> SearchApplications { get; set; }
    }

    public class SearchServiceApplication : SPServiceApplication
    {
        public string DefaultGatheringAccount { get; set; }
    }

    public class Content
    {
        private readonly SearchServiceApplication application;

        public Content(SearchServiceApplication application)
        {
            this.application = application;
        }

        public string DefaultGatheringAccount
        {
            get { return application.DefaultGatheringAccount; }
        }
    }
}

namespace Microsoft.Office.SecureStoreService.Server
{
    public class SecureStoreServiceApplication : SPServiceApplication
    {
        public bool AuditEnabled { get; set; }
    }
}

namespace Microsoft.Office.InfoPath.Server.Administration
{
    public class FormsService : SPService
    {
    }
}

namespace Microsoft.SharePoint.Publishing.Administration
{
    public class ContentDeploymentConfiguration
    {
        /// <summary>
        /// Each call here builds a new, empty object, whereas SharePoint's GetInstance returns the
        /// farm's stored content deployment settings.
        /// </summary>
        public static ContentDeploymentConfiguration GetInstance()
        {
            return new ContentDeploymentConfiguration();
        }
    }
}
