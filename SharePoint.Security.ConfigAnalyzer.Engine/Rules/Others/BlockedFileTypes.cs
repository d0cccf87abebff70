/*
 * Checks that the Central Administration web application blocks the exe and dll file extensions.
 * The constructor builds the rule's description, and its expected value lists the required
 * extensions. Validate reads the blocked-extension list through ObjectHelper and reports Fail at
 * once if that list is null or empty. Otherwise it collects each required extension missing from
 * the list and passes only when none are missing.
 */
using System.Collections.Generic;
using System.Linq;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Others
{
    public class BlockedFileTypes : BaseRule
    {
        /// <summary>
        /// The required extensions, written without a leading dot; both the expected value and the
        /// Validate comparison use this list.
        /// </summary>
        private readonly List<string> _fileExtensionsThatShouldBeBlocked = new List<string>()
        {
            "exe",
            "dll"
        };

        public BlockedFileTypes()
        {
            // ExpectedValue joins the list with commas, giving "exe,dll file types should be
            // blocked."
            RuleInfo = new RuleInfo()
            {
                Title = "Blocked File Types",
                Description = "Ensure malicious file types are blocked especially EXE and DLLs(Central Administration >blocked file types)",
                ExpectedValue = string.Format("{0} file types should be blocked.", string.Join(",", _fileExtensionsThatShouldBeBlocked.ToArray()))
            };
        }

        public override void Validate()
        {
            var webApplication = ObjectHelper.SPAdministrationWeb;
            var blockedExtensions = webApplication.BlockedFileExtensions;
            // A null or empty list skips the comparison, because no required extension could be
            // present.
            if (blockedExtensions == null
                || blockedExtensions.Count == 0)
            {
                CurrentValue = "No extensions are blocked";
                Status = Status.Fail;
                return;
            }
            // Example: if the farm blocks only exe, notBlocked holds dll and the result reads
            // "Following types are not blocked: dll".
            var notBlocked = _fileExtensionsThatShouldBeBlocked.Where(c =>
               !blockedExtensions.Contains(c)).ToList();

            if (!notBlocked.Any())
            {
                CurrentValue = "Appropriate file types are blocked.";
                Status = Status.Pass;
            }
            else
            {
                CurrentValue =
                    string.Format("Following types are not blocked: {0}",
                        string.Join(",", notBlocked.ToArray()));
                Status = Status.Fail;
            }
        }
    }
}
