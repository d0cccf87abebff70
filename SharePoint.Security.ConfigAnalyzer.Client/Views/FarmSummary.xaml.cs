/*
 * Fills the farm summary when the control is built: farm servers and web applications become item
 * sources, and content database and Central Administration information become data contexts. All
 * four come from BasicInformation, on the thread that creates the control.
 */
using System.Windows;
using System.Windows.Controls;
using SharePoint.Security.ConfigAnalyzer.Engine;
using SharePoint.Security.ConfigAnalyzer.Client.ViewModels.FarmSummary;
namespace SharePoint.Security.ConfigAnalyzer.Client.Views
{
    /// <summary>
    /// Interaction logic for FarmSummary.xaml
    /// </summary>
    public partial class FarmSummary : UserControl
    {
        public FarmSummary()
        {
            this.InitializeComponent();
            LoadControls();
        }

        public void LoadControls()
        {
            FarmServers.ItemsSource = BasicInformation.GetFarmInfo();
            ContentDBPanel.DataContext = BasicInformation.GetContentDBInfo();
            CentralAdminSitePanel.DataContext = BasicInformation.GetCentralAdminInfo();
            grdRules.ItemsSource= BasicInformation.GetWebAppNames();
        }


    }
}
