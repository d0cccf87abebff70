/*
 * Scans single rules through TestFarm's view model after setting the farm objects that each rule
 * reads, and checks the row's Status and CurrentValue text. The tests are grouped by rule set:
 * antivirus, diagnostic, misc and search administration. Every class shares one farm through the
 * "Farm" collection, and changes go to the objects in place. Several tests restore the old value
 * before asserting, and others simply set what they need at the start, because a previous test may
 * have left any value behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Xunit;

namespace SharePoint.Security.ConfigAnalyzer.Tests
{
    [Collection("Farm")]
    public class AntivirusRuleTests
    {
        [Fact]
        public void EachRuleFollowsItsOwnSettingAndAllowingDownloadFails()
        {
            var settings = ObjectHelper.AvSettings;
            // One setter per antivirus flag, keyed by the rule title, so each round can turn
            // exactly one flag on.
            var setters = new Dictionary<string, Action<bool>>
            {
                { "AllowDownload", on => settings.AllowDownload = on },
                { "CleaningEnabled", on => settings.CleaningEnabled = on },
                { "DownloadScanEnabled", on => settings.DownloadScanEnabled = on },
                { "UploadScanEnabled", on => settings.UploadScanEnabled = on }
            };
            foreach (var title in setters.Keys)
            {
                // All flags are switched off first, so only the titled one is on during the scan.
                foreach (var set in setters.Values)
                {
                    set(false);
                }
                setters[title](true);

                var viewModel = TestFarm.Scan(setters.Keys.ToArray());
                foreach (var other in setters.Keys)
                {
                    var row = viewModel.Row(other);
                    var on = other == title;
                    // AllowDownload is the one rule that fails when its flag is on; e.g. in the
                    // CleaningEnabled round that row reads "Pass Enabled", AllowDownload reads
                    // "Pass Not Enabled" and the other two read "Fail Not Enabled".
                    var pass = other == "AllowDownload" ? !on : on;
                    Assert.Equal((pass ? "Pass " : "Fail ") + (on ? "Enabled" : "Not Enabled"), row.Status + " " + row.CurrentValue);
                }
            }
        }
    }

    [Collection("Farm")]
    public class DiagnosticRuleTests
    {
        [Fact]
        public void FloodProtectionAndTraceLogDiskUsageFollowTheirFlags()
        {
            var diagnostics = ObjectHelper.Diagnostics;
            foreach (var flood in new[] { true, false })
            {
                diagnostics.EventLogFloodProtectionEnabled = flood;
                // The two flags are set opposite, so in each round one rule passes and the other
                // fails; with flood true the rows read "Pass True" and "Fail False".
                diagnostics.LogMaxDiskSpaceUsageEnabled = !flood;
                var viewModel = TestFarm.Scan("Event log flood protection", "Trace log Disk Usage");
                var floodRow = viewModel.Row("Event log flood protection");
                var diskRow = viewModel.Row("Trace log Disk Usage");
                Assert.Equal(flood ? "Pass True" : "Fail False", floodRow.Status + " " + floodRow.CurrentValue);
                Assert.Equal(flood ? "Fail False" : "Pass True", diskRow.Status + " " + diskRow.CurrentValue);
            }
        }

        [Fact]
        public void SecureStoreAuditLogFollowsAuditEnabled()
        {
            TestFarm.SecureStore.AuditEnabled = true;
            var row = TestFarm.ScanOne("Secure Store Service Audit Log");
            Assert.Equal("Pass True", row.Status + " " + row.CurrentValue);

            // CurrentValue is the flag as text, so switching audit off turns "Pass True" into
            // "Fail False".
            TestFarm.SecureStore.AuditEnabled = false;
            row = TestFarm.ScanOne("Secure Store Service Audit Log");
            Assert.Equal("Fail False", row.Status + " " + row.CurrentValue);
        }

        [Fact]
        public void TraceFileLocationExpandsAVariable()
        {
            // The rule expands variables in the location: %TRACE_ROOT%\ULS with TRACE_ROOT=Q:\Logs
            // yields Q:\Logs\ULS.
            Environment.SetEnvironmentVariable("TRACE_ROOT", @"Q:\Logs");
            ObjectHelper.Diagnostics.LogLocation = @"%TRACE_ROOT%\ULS";

            Assert.Equal(@"Q:\Logs\ULS", TestFarm.ScanOne("Logging trace file location").CurrentValue);
        }
    }

    [Collection("Farm")]
    public class MiscRuleTests
    {
        [Fact]
        public void SharedApplicationPoolFailsAndIsLogged()
        {
            var teams = TestFarm.WebApp("Teams");
            var pool = teams.ApplicationPool;
            // With the farm file's own pools, each web application has its own pool and the rule
            // reports "True".
            Assert.Equal("True", TestFarm.ScanOne("Application Pools for Web Apps").CurrentValue);

            // Teams is given Portal's pool object, so two web applications share one pool.
            teams.ApplicationPool = TestFarm.WebApp("Portal").ApplicationPool;
            var row = TestFarm.ScanOne("Application Pools for Web Apps");
            // Restored before the asserts, so a failing assert cannot leave the pool shared for
            // later tests.
            teams.ApplicationPool = pool;

            Assert.Equal("Fail", row.Status);
            Assert.Equal("False. Refer log file for more info", row.CurrentValue);
            // FileShare.ReadWrite lets this reader open tests.log even while another stream still
            // has it open for writing.
            using (var log = new StreamReader(new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tests.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("'Pool One' account is used by more than one web application", log.ReadToEnd());
            }
        }

        [Fact]
        public void BlockedFileTypesNamesTheMissingExtensions()
        {
            var admin = ObjectHelper.SPAdministrationWeb;
            // With only exe blocked, the row names dll as missing, so the rule expects both exe
            // and dll.
            admin.BlockedFileExtensions = new List<string> { "exe" };
            var row = TestFarm.ScanOne("Blocked File Types");
            Assert.Equal("Fail Following types are not blocked: dll", row.Status + " " + row.CurrentValue);

            // An empty list gets its own message instead of listing every missing type.
            admin.BlockedFileExtensions.Clear();
            row = TestFarm.ScanOne("Blocked File Types");
            Assert.Equal("Fail No extensions are blocked", row.Status + " " + row.CurrentValue);

            admin.BlockedFileExtensions.AddRange(new[] { "exe", "dll" });
            Assert.Equal("Pass", TestFarm.ScanOne("Blocked File Types").Status);
        }

        [Fact]
        public void CentralAdminMustBeOnHttps()
        {
            var site = ObjectHelper.SPAdministrationWeb.Sites[0];
            // A plain http URL fails, and CurrentValue echoes it; the URL is set back to https
            // afterwards.
            site.Url = "http://admin.test:9999";
            var row = TestFarm.ScanOne("Central Admin site must be on SSL (HTTPS)");
            Assert.Equal("Fail Admin URL is http://admin.test:9999", row.Status + " " + row.CurrentValue);

            site.Url = "https://admin.test:9999";
            Assert.Equal("Pass", TestFarm.ScanOne("Central Admin site must be on SSL (HTTPS)").Status);
        }

        [Fact]
        public void DatabaseCredentialsFailWindowsAuthentication()
        {
            var webService = ObjectHelper.Farm.Services.GetValue<SPWebService>();
            // A named database login fails the rule, while a null username counts as Windows
            // authentication and passes.
            webService.DefaultDatabaseUsername = "sa";
            Assert.Equal("Fail", TestFarm.ScanOne("DB is using Windows AuthN").Status);

            webService.DefaultDatabaseUsername = null;
            Assert.Equal("Pass", TestFarm.ScanOne("DB is using Windows AuthN").Status);
        }

        [Fact]
        public void FarmServicesListsRunningInstancesOncePerScan()
        {
            var viewModel = TestFarm.Scan("Farm Services");
            // A second scan on the same view model must replace the listing, not append to it; the
            // expected text shows each server once.
            viewModel.Scan();

            var row = viewModel.Row("Farm Services");
            // The leading empty string makes the text start with a line break: newline, "Services
            // on APP1:", newline, "Web-[Status:Online]", and so on.
            var expected = string.Join(Environment.NewLine, "", "Services on APP1:", "Web-[Status:Online]", "Services on WFE1:", "Search-[Status:Online]");
            Assert.Equal(expected, row.CurrentValue);
            // The listing rule never passes or fails, so the row stays InConclusive.
            Assert.Equal("InConclusive", row.Status);
        }

        [Fact]
        public void ManagedAccountsCountsTheFarms()
        {
            var row = TestFarm.ScanOne("Managed Accounts");
            // The farm file holds two managed accounts, which passes; an empty list gives "Fail
            // 0".
            Assert.Equal("Pass 2", row.Status + " " + row.CurrentValue);

            var accounts = ObjectHelper.Farm.ManagedAccounts;
            ObjectHelper.Farm.ManagedAccounts = new List<string>();
            row = TestFarm.ScanOne("Managed Accounts");
            // The accounts are put back before asserting, so a failure does not leave the farm
            // empty.
            ObjectHelper.Farm.ManagedAccounts = accounts;
            Assert.Equal("Fail 0", row.Status + " " + row.CurrentValue);
        }
    }

    [Collection("Farm")]
    public class SearchAdminRuleTests
    {
        [Fact]
        public void GatheringAccountAmongFarmAdminsFails()
        {
            var row = TestFarm.ScanOne("Content Access Account");
            // The row shows DOM\crawl but DOM\CRAWL in the admin group fails it, so the match
            // ignores case.
            Assert.Equal(@"Pass Content access account [DOM\crawl] is not a Farm Admin", row.Status + " " + row.CurrentValue);

            var crawler = new SPUser { LoginName = @"DOM\CRAWL" };
            TestFarm.FarmAdmins.Add(crawler);
            row = TestFarm.ScanOne("Content Access Account");
            TestFarm.FarmAdmins.Remove(crawler);
            Assert.Equal(@"Fail Content access account [DOM\crawl] is a Farm Admin", row.Status + " " + row.CurrentValue);
        }

        [Fact]
        public void FarmAdminCountPassesFromOneUpToTheSetting()
        {
            var admins = TestFarm.FarmAdmins;
            // Single also asserts that the farm starts with exactly one admin, which is put back
            // at the end.
            var farmAccount = admins.Single();
            var expected = new[] { "Fail 0", "Pass 1", "Pass 2", "Pass 3", "Fail 4" };
            admins.Clear();
            // Row i is scanned with i admins: 0 fails, 1 to 3 pass, and 4 fails.
            foreach (var status in expected)
            {
                var row = TestFarm.ScanOne("Farm Admin Accounts");
                Assert.Equal(status, row.Status + " " + row.CurrentValue);
                // The admin is added after each scan, so the count at each scan matches the index
                // in expected.
                admins.Add(new SPUser { LoginName = @"DOM\admin" + admins.Count });
            }
            admins.Clear();
            admins.Add(farmAccount);
        }

        [Fact]
        public void IgnoreSSLWarningsMustBeOff()
        {
            var search = ObjectHelper.Farm.Services.OfType<SearchService>().Single();
            search.IgnoreSSLWarnings = true;
            var row = TestFarm.ScanOne("Ignore SSL Warnings");
            // CurrentValue is the flag itself, so True fails and False passes.
            Assert.Equal("Fail True", row.Status + " " + row.CurrentValue);

            search.IgnoreSSLWarnings = false;
            row = TestFarm.ScanOne("Ignore SSL Warnings");
            Assert.Equal("Pass False", row.Status + " " + row.CurrentValue);
        }

        [Fact]
        public void SiteCollectionAdminsAreSummedOverEveryWebApplication()
        {
            var row = TestFarm.ScanOne("Site Collection Administrators");
            // The farm file's site collections hold 3 site admins in all, which passes.
            Assert.Equal("Pass 3", row.Status + " " + row.CurrentValue);

            var teamsUser = TestFarm.WebApp("Teams").Sites[0].AllWebs[0].Users[1];
            // One more admin on a Teams site makes 4, which fails, so admins from every web
            // application count toward one limit.
            teamsUser.IsSiteAdmin = true;
            row = TestFarm.ScanOne("Site Collection Administrators");
            teamsUser.IsSiteAdmin = false;
            Assert.Equal("Fail 4", row.Status + " " + row.CurrentValue);
        }
    }
}
