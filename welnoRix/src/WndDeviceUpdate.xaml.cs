/*
 * Shows a progress dialog while a job supplied by the caller runs on a BackgroundWorker. The
 * caller subscribes to DoWork, may set Argument, and then opens the window; loading it starts the
 * worker, which calls the DoWork handler on a worker thread. The handler reports through
 * SetProgress, which updates the bar and the description on the UI thread. When the job ends,
 * Result holds its completion data and the dialog closes with DialogResult false if the job threw,
 * true otherwise.
 */
namespace welnoRix
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using LanguageCtrl;


    public partial class WndDeviceUpdate : Window
    {
        // declarations
        public delegate void DoWorkEventHandler(WndDeviceUpdate sender, DoWorkEventArgs e);

        private BackgroundWorker Worker;

        // properties
        public RunWorkerCompletedEventArgs Result { get; private set; }
        public int ReturnCode { get; set; }
        public Object Argument { get; set; }
        public ProgressBar ProgBar
        {
            get
            {
                return barProgress;
            }
        }

        // events
        public event DoWorkEventHandler DoWork;

        // constructor and methods
        public WndDeviceUpdate()
        {
            InitializeComponent();
            Worker = new BackgroundWorker();

            Worker.WorkerReportsProgress = true;
            Worker.WorkerSupportsCancellation = false;

            Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(Worker_DoWork);
            Worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result keeps e for the caller after ShowDialog returns, with e.Result set by the
            // handler or e.Error holding what it threw.
            Result = e;
            if (e.Error != null)
                this.DialogResult = false;
            else
                this.DialogResult = true;
            Close();
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values outside the bar's range are ignored; for example, 120 on a 0 to 100 bar
            // leaves the bar unchanged.
            if ((e.ProgressPercentage >= this.barProgress.Minimum) && (e.ProgressPercentage <= this.barProgress.Maximum))
            {
                this.barProgress.Value = e.ProgressPercentage;
            }
            if (e.UserState != null)    // only change the description if new info has arrived
            {
                LanguageManager.SetElementStyle(this.txtDescription, (LabelItem)e.UserState);
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (DoWork != null)
            {
                // This runs on the worker thread, so the handler must not touch the window's
                // controls itself.
                this.DoWork(this, e);
            }
        }

        public void SetProgress(int progress)
        {
            Worker.ReportProgress(progress);
        }

        public void SetProgress(int progress, LabelItem description)
        {
            Worker.ReportProgress(progress, description);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Result = null;
            this.barProgress.Value = this.barProgress.Minimum;
            Worker.RunWorkerAsync(Argument);
        }
    }
}
