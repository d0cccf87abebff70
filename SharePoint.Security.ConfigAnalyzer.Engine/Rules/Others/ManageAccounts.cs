/*
 * Passes when the farm has at least one managed account registered, and reports the number found.
 */
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Others
{
    public class ManageAccounts : BaseRule
    {
        public ManageAccounts()
        {
            RuleInfo = new RuleInfo()
            {
                Title = "Managed Accounts",
                Description =
                    "Ensure that service accounts are registered for Managed accounts (Central administration >  General Security > Configure Managed accounts",
                ExpectedValue = "> 0"
            };
        }

        public override void Validate()
        {
            // The collection is built from the farm object on each call, so the count reflects the
            // farm at the time Validate runs.
            var accountCollection = new SPFarmManagedAccountCollection(ObjectHelper.Farm);
            if (accountCollection.Count > 0)
            {
                Status = Status.Pass;
            }
            else
            {
                Status = Status.Fail;
            }
            // The count is written for both outcomes, so a Fail shows 0.
            CurrentValue = accountCollection.Count.ToString();
        }
    }
}
