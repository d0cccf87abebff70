/*
 * Exposes one process-wide log4net logger, fetched with an empty name and configured from the
 * application's XML config on first use.
 */
using log4net;
namespace SharePoint.Security.ConfigAnalyzer.Engine.Common
{
    public static class Logger
    {
        static Logger()
        {
            log = log4net.LogManager.GetLogger(string.Empty);
            log4net.Config.XmlConfigurator.Configure();
        }

        private static ILog log;

        public static ILog Log
        {
            get { return log; }
        }

    }
}
