/*
 * Holds one rule row as the grid sees it. The descriptive texts and RuleObj are set once when the
 * rows are built and raise no change events. IsSelected, CurrentValue and Status raise
 * PropertyChanged on every set, even when the value is unchanged, so the grid follows check boxes
 * and scan results.
 */
using System.ComponentModel;
using SharePoint.Security.ConfigAnalyzer.Engine.Base;

namespace SharePoint.Security.ConfigAnalyzer.Client.Models
{
    /// <summary>
    /// One grid row: a rule's texts, its set, whether it is selected and its last scan result.
    /// Status starts empty, since the status converter throws on null.
    /// </summary>
    public class Rule : INotifyPropertyChanged
    {
        private bool isSelected;
        private string currentValue;
        private string status = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }

        public string Description { get; set; }

        public string ExpectedValue { get; set; }

        public string GroupName { get; set; }

        public string GroupDesc { get; set; }

        public BaseRule RuleObj { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string CurrentValue
        {
            get { return currentValue; }
            set
            {
                currentValue = value;
                OnPropertyChanged("CurrentValue");
            }
        }

        /// <summary>
        /// Holds the text the status image converter matches, such as Pass, Fail or InConclusive;
        /// Scan writes it after each validation.
        /// </summary>
        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // No event is raised while nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
