/*
 * Builds its RulesViewModel and shows the rows, grouped by rule set title, as soon as the control
 * is created. A Scan click disables the button, shows an indeterminate bar and runs the view
 * model's Scan on a new BackgroundWorker. The single progress report after Scan hides the bar, and
 * completion enables the button again. Both select-all handlers set every row's IsSelected from
 * the check box, and Export saves through the view model and shows the returned location.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using SharePoint.Security.ConfigAnalyzer.Client.ViewModels;



namespace SharePoint.Security.ConfigAnalyzer.Client.Views
{
    /// <summary>
    /// Interaction logic for Rules.xaml
    /// </summary>
    public partial class Rules : UserControl
    {
        RulesViewModel viewModel;

     
        public Rules()
        {
            this.InitializeComponent();
            viewModel = new RulesViewModel();
            LoadData();
        }

        public void LoadData()
        {

            viewModel.FetchRules();
            // The view wraps the Rules collection that exists when LoadData runs, and only its
            // rows appear.
            ListCollectionView collectionView = new ListCollectionView(viewModel.Rules);
            // Grouping by GroupName puts each rule set's rows under that set's title.
            collectionView.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
            grdRules.DataContext = collectionView;


        }





        /// <summary>
        /// DoWork sets this and sends it as the progress percentage; three selected rules give
        /// 100/3 = 33 by integer division, and no selected rules give 100.
        /// </summary>
        int increment;
        private void cmdScan_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {

            // The bar is indeterminate because Scan reports nothing per rule while it runs.
            pbStatus.IsIndeterminate = true;
            pbStatus.Visibility = System.Windows.Visibility.Visible;
            pbStatus.Value = 0;
            // A new worker per click; Scan stays off until it completes, so one scan runs at a time.
            cmdScan.IsEnabled = false;
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs after DoWork returns or throws, so Scan can be clicked again either way.
            cmdScan.IsEnabled = true;
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            

          // Where is lazy, so Any and Count each enumerate the rows again, and Scan filters them
          // once more itself.
          var rules =   viewModel.Rules.Where(i => i.IsSelected == true);
            increment = rules.Any() ? 100/rules.Count() : 100;

            viewModel.Scan();

            BackgroundWorker worker = sender as BackgroundWorker;
            // ProgressChanged runs on the UI thread, and only after Scan has returned.
            worker.ReportProgress(increment);

        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbStatus.IsIndeterminate = false;
            pbStatus.Visibility = System.Windows.Visibility.Hidden;

        }

        private void SelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (viewModel.Rules != null)
            {
                // An unset IsChecked counts as unchecked and clears every row.
                if (SelectAll.IsChecked.HasValue && SelectAll.IsChecked.Value)
                {
                    foreach (var rule in viewModel.Rules)
                    {
                        rule.IsSelected = true;
                    }

                }
                else
                {

                    foreach (var rule in viewModel.Rules)
                    {
                        rule.IsSelected = false;
                    }

                }
            }
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel.Rules != null)
            {
                if (SelectAll.IsChecked.HasValue && SelectAll.IsChecked.Value)
                {
                    foreach (var rule in viewModel.Rules)
                    {
                        rule.IsSelected = true;
                    }

                }
                else
                {

                    foreach (var rule in viewModel.Rules)
                    {
                        rule.IsSelected = false;
                    }

                }
            }
        }

        private void cmdExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string fileName = viewModel.ExportToExcel();
                MessageBox.Show("Data exported succesfully at " + Environment.NewLine + fileName, "Done!", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Any export failure shows only its message and leaves the rows as they are.
                MessageBox.Show(ex.Message);

            }

        }
    }
}
