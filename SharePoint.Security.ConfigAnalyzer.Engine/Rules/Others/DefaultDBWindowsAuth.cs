/*
 * Infers whether the farm's web service connects to its default database server with Windows
 * authentication, by checking that no SQL username or password is stored for it.
 */
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Others
{
    public class DefaultDBWindowsAuth : BaseRule
    {
        public DefaultDBWindowsAuth()
        {
            RuleInfo = new RuleInfo()
            {
                Title = "DB is using Windows AuthN",
                Description = "Ensure Sharepoint is configured to connect with SQL server DB using Windows Authentication (Central Administration > Default Database Server)",
                ExpectedValue = "Should use Windows Auth"
            };
        }

        public override void Validate()
        {
            // Fetches the farm's SPWebService, whose default database username and password are
            // tested below.
            var configDb = ObjectHelper.Farm.Services.GetValue<SPWebService>();

            // Both values must be null or empty to pass; a stored username with an empty password,
            // or the reverse, gives Fail.
            if (string.IsNullOrEmpty(configDb.DefaultDatabaseUsername)
                && string.IsNullOrEmpty(configDb.DefaultDatabasePassword))
            {
                Status = Status.Pass;
                CurrentValue = "Using Windows Auth as username and password are empty.";
            }
            else
            {
                Status = Status.Fail;
                CurrentValue = "Not using Windows Auth as username and password are not empty.";
            }
        }
        
    }
}
