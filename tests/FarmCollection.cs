using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.SecureStoreService.Server;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using SharePoint.Security.ConfigAnalyzer.Client.Models;
using SharePoint.Security.ConfigAnalyzer.Client.ViewModels;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Xunit;

namespace SharePoint.Security.ConfigAnalyzer.Tests
{
    /// <summary>
    /// ObjectHelper keeps the farm objects for the life of the process, so every test shares the
    /// tests' farm file, changes its objects in place and runs in this one collection.
    /// </summary>
    [CollectionDefinition("Farm")]
    public class FarmCollection : ICollectionFixture<FarmFixture>
    {
    }

    public class FarmFixture
    {
        public FarmFixture()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("SPFARM", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "farm.xml"));
        }
    }

    public static class TestFarm
    {
        public static SPWebApplication WebApp(string name)
        {
            return Helper.GetWebApps().Single(w => w.Name == name);
        }

        public static List<SPUser> FarmAdmins
        {
            get { return ObjectHelper.SPAdministrationWeb.Sites[0].AllWebs[0].SiteGroups["Farm Administrators"].Users; }
        }

        public static SecureStoreServiceApplication SecureStore
        {
            get { return ObjectHelper.Farm.Services.Single(s => s.TypeName == "Secure Store Service").Applications.OfType<SecureStoreServiceApplication>().Single(); }
        }

        /// <summary>
        /// Fetches the rows as the Rules view does, selects those with these titles and scans.
        /// </summary>
        public static RulesViewModel Scan(params string[] titles)
        {
            var viewModel = new RulesViewModel();
            viewModel.FetchRules();
            foreach (var row in viewModel.Rules.Where(r => titles.Contains(r.Title)))
            {
                row.IsSelected = true;
            }
            viewModel.Scan();
            return viewModel;
        }

        public static Rule Row(this RulesViewModel viewModel, string title)
        {
            return viewModel.Rules.Single(r => r.Title == title);
        }

        public static Rule ScanOne(string title)
        {
            return Scan(title).Row(title);
        }
    }
}
