/*
 * Turns the engine's rule sets into grid rows, runs the selected rules and exports the results.
 * FetchRules must run first, since Rules stays null until it does; it turns every rule of every
 * set into an unselected row. Scan validates the selected rows and copies each engine rule's
 * results into its row. ExportToExcel pairs reviewer and farm data with one record per row and
 * returns the exporter's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using SharePoint.Security.ConfigAnalyzer.Client.Models;
using SharePoint.Security.ConfigAnalyzer.Client.Services;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine;
using System.Diagnostics;
using  SharePoint.Security.ConfigAnalyzer.Engine.Common;
using SharePoint.Security.DocHelpers.ExportFormats;


namespace SharePoint.Security.ConfigAnalyzer.Client.ViewModels
{
    public class RulesViewModel
    {
        /// <summary>
        /// Each FetchRules call replaces this collection rather than clearing it, so anything still
        /// wrapping the old collection keeps showing the old rows.
        /// </summary>
        public ObservableCollection<SharePoint.Security.ConfigAnalyzer.Client.Models.Rule> Rules { get; set; }

        public string TimeTakenForRuleExecution { get; set; }

        public void FetchRules()
        {
            var dataService = new ActualDataService();

            var ruleSetList = dataService.GetRules();
            Rules = new ObservableCollection<Client.Models.Rule>();
            foreach (var ruleSet in ruleSetList)
            {
                foreach (BaseRule rule in ruleSet.Rules)
                {
                    var newRule = new SharePoint.Security.ConfigAnalyzer.Client.Models.Rule();
                    newRule.CurrentValue = string.Empty;
                    // Null texts become empty strings, so new rows start with no null texts.
                    newRule.Description = rule.RuleInfo.Description??string.Empty;
                    newRule.ExpectedValue = rule.RuleInfo.ExpectedValue??string.Empty;
                    newRule.GroupDesc = ruleSet.Description??string.Empty;
                    newRule.GroupName = ruleSet.Title??string.Empty;

                    newRule.Title = rule.RuleInfo.Title??string.Empty;
                    newRule.RuleObj = rule;
                    newRule.IsSelected = false;
                    Rules.Add(newRule);
                }

            }
        }


        public void Scan()
        {
            // The cast below truncates, so a scan taking 2.9 seconds adds 2 to TimeTaken.
            Stopwatch timer = new Stopwatch();
            timer.Start();
            // Unselected rows are skipped and keep whatever CurrentValue and Status they already
            // had.
            foreach (var ruleObj in Rules.Where(i => i.IsSelected == true))
            {

                try
                {
                    ruleObj.RuleObj.Validate();
                    ruleObj.CurrentValue = ruleObj.RuleObj.CurrentValue;
                    // Status is stored as text because the status image converter matches on the
                    // string.
                    ruleObj.Status = ruleObj.RuleObj.Status.ToString();
                }
                catch (Exception ex)
                {


                    // An exception marks only this row InConclusive, with the full exception text
                    // as its value, and the loop goes on to the next selected row.
                    ruleObj.CurrentValue = string.Format("Error occurred while trying to fetch value. Error: {0}", ex.ToString());
                    ruleObj.Status = "InConclusive";
                }


            }
            // Adds the whole elapsed seconds, as PreFetch counts them.
            ObjectHelper.TimeTaken = ObjectHelper.TimeTaken + (int)timer.Elapsed.TotalSeconds;
            timer.Stop();
        }



        public string  ExportToExcel()
        {
            ExcelExportFormat excel = new ExcelExportFormat();
            return excel.Export(CreateSummaryData(), CreateRuleDataForExport());


        }

        /// <summary>
        /// Makes one record per row, selected or not, so rows that were never scanned go out with
        /// an empty current value and status.
        /// </summary>
        public IEnumerable<RuleData> CreateRuleDataForExport()
        {
            List<RuleData> records = Rules.Select(c => new RuleData()
                        {
                            Group = c.GroupName,
                            CurrentVal = c.CurrentValue,
                            Description = c.Description,
                            ExpectedVal = c.ExpectedValue,
                            Status = c.Status,
                            Title = c.Title

                        }).ToList();

            return records;
        }


        /// <summary>
        /// Reviewed By is added only when GetCurrent returns an identity; Reviewed On is today's
        /// local date in long form.
        /// </summary>
        IEnumerable<KeyValuePair<string, string>> CreateSummaryData()
        {
            List<KeyValuePair<string, string>> summaryData = new List<KeyValuePair<string, string>>();
            var windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
            if (windowsIdentity != null)
                summaryData.Add(new KeyValuePair<string, string>("Reviewed By", windowsIdentity.Name));
            summaryData.Add(new KeyValuePair<string, string>("Reviewed On", DateTime.Now.ToLongDateString()));
            summaryData.Add(new KeyValuePair<string, string>("Time Taken", string.Format("{0} seconds", ObjectHelper.TimeTaken)));
            summaryData.Add(new KeyValuePair<string, string>("Central Administration Site URL", BasicInformation.GetCentralAdminInfo().Url));
            ContentDatabaseInfo dbInfo = BasicInformation.GetContentDBInfo();
            summaryData.Add(new KeyValuePair<string, string>("Content DB Server", dbInfo.Server));
            summaryData.Add(new KeyValuePair<string, string>("Content DB Name", dbInfo.Name));


            var farmInfo = BasicInformation.GetFarmInfo();
            // The count goes into the key and the server names into the value, one per line; two
            // servers give the key Farm Servers (2).
            summaryData.Add(new KeyValuePair<string, string>(string.Format("Farm Servers ({0})", farmInfo.Count()), string.Join(Environment.NewLine, farmInfo.ToArray())));



            // A non-empty display name goes in front of the URL, followed by a space; an empty
            // name leaves only the URL.
            List<string> infoData = BasicInformation.GetWebAppNames().Select(c => string.Format("{0}{1}", c.DisplayName == string.Empty ? "" : c.DisplayName + " ", c.Url)).ToList();
            summaryData.Add(new KeyValuePair<string, string>(string.Format("Web Apps ({0})", infoData.Count), string.Join(Environment.NewLine, infoData.ToArray())));

            return summaryData;

        }
    }
}
