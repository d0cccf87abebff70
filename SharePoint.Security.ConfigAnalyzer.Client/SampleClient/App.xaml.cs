using System;
using System.Windows;
using SharePoint.Security.ConfigAnalyzer.Client;

namespace SampleClient
{
    /// <summary>
    /// Application class; Main starts it with the main window.
    /// </summary>
    public class App : Application { 

        [STAThread]
        public static void Main()
        {
            new App().Run(new MainWindow());
        }
    }
}
