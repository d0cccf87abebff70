/*
 * Fails when two web applications in the farm share an application pool. It walks the web
 * applications of each SPWebService and remembers each pool Id in a list. A repeated Id logs an
 * error naming the pool and makes the result false, but the scan keeps going, so every repeat is
 * logged.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Microsoft.SharePoint.Administration;
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Others
{
    public class AppPollAccounts : BaseRule
    {
        public AppPollAccounts()
        {
            this.RuleInfo = new RuleInfo
                                {
                                    Title = "Application Pools for Web Apps",
                                    Description = "Each Web Application should have its own Application Pool",
                                    ExpectedValue = "True"
                                };
        }

        public override void Validate()
        {
            var idToCheck = new List<Guid>();
            ILog log = Logger.Log;
            var result = true;

            SPFarm farm = ObjectHelper.Farm;
            foreach (var s in farm.Services)
            {
                if (s is SPWebService)
                {
                    var sws = (SPWebService)s;
                    foreach (var wa in sws.WebApplications)
                    {
                        var appPool = wa.ApplicationPool;
                        // With pools A, A, B, A, the second and fourth web applications each log
                        // an error, so one shared pool can produce several log lines.
                        if (idToCheck.Contains(appPool.Id))
                        {
                            log.Error(string.Format(
                                "Application Pools for Web Apps - '{0}' account is used by more than one web application",
                                appPool.DisplayName));

                            result = false;
                        }
                        else
                        {
                            idToCheck.Add(appPool.Id);
                        }
                    }
                }
            }

            if (result)
            {
                CurrentValue = result.ToString();
                Status = Status.Pass;
            }
            else
            {
                // The pool names appear only in the log, so the failure text points the reader
                // there.
                CurrentValue = result.ToString() + ". Refer log file for more info";
                Status = Status.Fail;
            }
        }
    }
}
