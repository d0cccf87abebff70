/*
 * Runs the engine against the shared test farm. It covers BasicInformation's summaries of Central
 * Administration, its content database, the servers and the web applications, and it covers a rule
 * set's Validate, which runs each rule and folds their statuses into OverAllStatus. The tests
 * change farm objects from ObjectHelper in place. For that reason the test that empties the admin
 * sites puts them back in a finally block, and the "Farm" collection keeps these tests from
 * running alongside the other classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint;
using SharePoint.Security.ConfigAnalyzer.Engine;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Xunit;

namespace SharePoint.Security.ConfigAnalyzer.Tests
{
    [Collection("Farm")]
    public class EngineTests
    {
        [Fact]
        public void BasicInformationGivesTheFarmSummary()
        {
            ObjectHelper.PreFetch();

            var centralAdmin = BasicInformation.GetCentralAdminInfo();
            Assert.Equal("https://admin.test:9999", centralAdmin.Url);
            Assert.Equal(9999, centralAdmin.Port);
            var contentDB = BasicInformation.GetContentDBInfo();
            // The content database status comes back as text, so the Online state is compared as
            // the string "Online".
            Assert.Equal(new[] { "AdminContent", "SQL1", "Online" }, new[] { contentDB.Name, contentDB.Server, contentDB.Status });
            Assert.Equal(new[] { "App One", "Front One" }, BasicInformation.GetFarmInfo());
            var webApps = BasicInformation.GetWebAppNames();
            // Web application URLs end in a slash, unlike the Central Administration URL above,
            // which matches the Uri that GetResponseUri builds; the Teams port 8080 survives.
            Assert.Equal(new[] { "Portal http://portal.test/", "Teams http://teams.test:8080/", "Central Administration https://admin.test:9999/" },
                webApps.Select(w => w.DisplayName + " " + w.Url));
            Assert.Equal(8080, webApps[1].Port);
        }

        [Fact]
        public void AdminWebApplicationWithoutSitesThrows()
        {
            var admin = ObjectHelper.SPAdministrationWeb;
            var sites = admin.Sites;
            // With no sites, looking up the admin site throws InvalidOperationException; the list
            // is saved first because every test shares this object.
            admin.Sites = new List<SPSite>();
            try
            {
                Assert.Throws<InvalidOperationException>(() => BasicInformation.GetCentralAdminInfo());
                Assert.Throws<InvalidOperationException>(() => BasicInformation.GetContentDBInfo());
            }
            finally
            {
                // Restored even when an assertion fails, so later tests still find the admin site.
                admin.Sites = sites;
            }
        }

        [Fact]
        public void RuleSetValidateRunsEveryRuleAndSumsUpTheirStatus()
        {
            var ruleSets = new RuleEngine().GetRuleSets();
            foreach (var ruleSet in ruleSets)
            {
                ruleSet.SetUp(ruleSet.GetType().Namespace);
            }
            // Titles are sorted so the check does not depend on the order of GetRuleSets.
            Assert.Equal(new[] { "Antivirus", "Diagnostic", "Misc", "Search Administation" }, ruleSets.Select(s => s.Title).OrderBy(t => t));

            var antivirus = ruleSets.Single(s => s.Title == "Antivirus");
            var settings = ObjectHelper.AvSettings;
            settings.AllowDownload = false;
            // All four antivirus settings are set to their passing values: download not allowed,
            // and cleaning and both scans on.
            settings.CleaningEnabled = settings.DownloadScanEnabled = settings.UploadScanEnabled = true;
            antivirus.Validate();
            Assert.Equal(Status.Pass, antivirus.OverAllStatus);
            // Turning off one setting is enough to make the whole set Fail.
            settings.CleaningEnabled = false;
            antivirus.Validate();
            Assert.Equal(Status.Fail, antivirus.OverAllStatus);

            // The trace file location rule throws on a missing location; the other rules pass.
            var diagnostic = ruleSets.Single(s => s.Title == "Diagnostic");
            var diagnostics = ObjectHelper.Diagnostics;
            diagnostics.EventLogFloodProtectionEnabled = diagnostics.LogMaxDiskSpaceUsageEnabled = true;
            diagnostics.LogLocation = null;
            // Audit is turned on so the secure store rule passes, leaving the trace location rule
            // as the only rule that does not pass.
            TestFarm.SecureStore.AuditEnabled = true;
            diagnostic.Validate();
            // One InConclusive rule among passing rules gives InConclusive overall rather than
            // Fail.
            Assert.Equal(Status.InConclusive, diagnostic.OverAllStatus);
            var failing = diagnostic.Rules.Single(r => r.Status != Status.Pass);
            Assert.Equal("Logging trace file location", failing.RuleInfo.Title);
            Assert.Equal(Status.InConclusive, failing.Status);
            Assert.StartsWith("Error occurred while trying to fetch value. Error: System.NullReferenceException", failing.CurrentValue);
        }
    }
}
