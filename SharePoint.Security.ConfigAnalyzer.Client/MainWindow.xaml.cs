/*
 * Shows a progress indicator while ObjectHelper.PreFetch runs on a BackgroundWorker that the
 * constructor starts. When the worker finishes, the completion handler runs on the UI thread,
 * builds the farm summary and rules views, and then shows panel1. The views are created only after
 * PreFetch has finished. If PreFetch fails, a message box appears and the process ends instead of
 * building the views.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;
using SharePoint.Security.ConfigAnalyzer.Client.Views;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Client
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private BackgroundWorker worker;
        
        public MainWindow()
        {
            this.InitializeComponent();

            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            MainProgress.Visibility = System.Windows.Visibility.Visible;
            worker.RunWorkerAsync();
            

        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            ObjectHelper.PreFetch();
        }
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

                ProgressPanel.Visibility = System.Windows.Visibility.Collapsed;
                if (e.Error != null)
                {

                    // The message box is modal, so the process keeps running until the user
                    // dismisses it; Exit then ends it with code 0.
                    MessageBox.Show(string.Format("Oops! we encountered an error performing the operation. Please check if you have required permissions. {0} Error: {1}", Environment.NewLine, e.Error.Message), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    Environment.Exit(0);
                }
                FarmSummary fs = new FarmSummary();
                Rules rules = new Rules();
                
                SummaryContentControl.Content = fs;
                RulesContentControl.Content = rules;
                panel1.Visibility = System.Windows.Visibility.Visible;



            }

            catch (Exception ex)
            {
                // A failure while building the views is only reported: the window stays open, and
                // panel1 stays hidden if the failure came before it was shown.
                MessageBox.Show(string.Format("Oops! we encountered an error performing the operation. Please check if you have required permissions. {0} Error: {1}", Environment.NewLine, ex.Message), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
