using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core.Wpf
{
    /// <summary>
    /// Base of a wizard step. By default every navigation is visible and allowed, the buttons keep
    /// their default texts and the step has no errors. A step vetoes a navigation by returning
    /// false from the matching Execute method.
    /// </summary>
    public abstract class WizardStepBaseViewModel : ViewModelBase, IDataErrorInfo
    {
        private string _error;

        /// <summary>
        /// Raised when the step's own navigation rules change.
        /// </summary>
        public event EventHandler WizardNavigationCanExecuteChanged;

        /// <summary>
        /// The step's error message.
        /// </summary>
        public string Error
        {
            get => _error;
            set
            {
                _error = value;
                OnPropertyChanged();
            }
        }

        public string this[string columnName] => GetErrorForProperty(columnName);

        public virtual bool BackCanExecute()
        {
            return true;
        }

        public virtual bool BackExecute()
        {
            return true;
        }

        public virtual bool CancelExecute()
        {
            return true;
        }

        public virtual string GetCustomBackCommandText()
        {
            return null;
        }

        public virtual string GetCustomCancelCommandText()
        {
            return null;
        }

        public virtual string GetCustomNextCommandText()
        {
            return null;
        }

        public virtual bool IsBackVisible()
        {
            return true;
        }

        public virtual bool IsNextVisible()
        {
            return true;
        }

        public virtual bool NextCanExecute()
        {
            return true;
        }

        public virtual bool NextExecute()
        {
            return true;
        }

        protected virtual string GetErrorForProperty(string propertyName)
        {
            return string.Empty;
        }

        protected void OnWizardNavigationCanExecuteChanged()
        {
            WizardNavigationCanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the report file with the program registered for it; an empty path opens nothing.
        /// </summary>
        protected void ShowPdfReport(string reportFilePath)
        {
            if (string.IsNullOrEmpty(reportFilePath))
            {
                return;
            }

            Process.Start(reportFilePath);
        }
    }
}
