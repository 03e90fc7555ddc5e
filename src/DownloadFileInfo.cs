/*
 * Tracks one file's download: its name, byte sizes, target path and progress. Setting the
 * downloaded byte count updates the object's own ProgressBar and raises PropertyChanged. The KB
 * and ratio values are worked out from the two byte counts on each read.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace FileDownloader
{
    class DownloadFileInfo : INotifyPropertyChanged
    {

        public string Filename { get; set; }
        public ulong Filesize { get; set; }
        public ulong Downloadsize
        {
            get;
            set
            {
                field = value;
                // Keeps the bar in step on every update; State is the downloaded fraction, which
                // matches the bar's Maximum of 1.
                this.progressBar.Value = this.State;
                this.NotifyPropertyChanged();
            }
        }

        public ProgressBar progressBar { get; set; }

        public ulong FilesizeKB
        {
            get
            {
                if (Filesize == 0)
                {
                    return 0;
                }
                // Integer division truncates, so 1500 bytes gives 1.
                return Filesize / 1024;
            }
            set
            {
                // The value is computed from Filesize, so any assignment is rejected at run time.
                throw new Exception("읽기 전용 값을 수정하려는 시도입니다.");
            }
        }

        public ulong DownloadsizeKB
        {
            get
            {
                if (Downloadsize == 0)
                {
                    return 0;
                }
                return Downloadsize / 1024;
            }
            set
            {
                throw new Exception("읽기 전용 값을 수정하려는 시도입니다.");
            }
        }

        public double State
        {

            get
            {
                if (Filesize == 0)
                {
                    return 0;
                }
                // For example, 512 of 2048 bytes gives 0.25.
                return (double)Downloadsize / Filesize;
            }
            set
            {
                throw new Exception("읽기 전용 값을 수정하려는 시도입니다.");
            }
        }

        public string DownloadPath { get; set; }

        public bool IsCompleted
        {
            get
            {
                // This is also true when both are zero, so a zero-size file counts as complete
                // before anything is downloaded.
                return this.Downloadsize == this.Filesize;
            }
        }

        private object SyncRoot = new object();

        public event PropertyChangedEventHandler PropertyChanged;
        public DownloadFileInfo(string filename, ulong sizeBytes, string downloadPath)
        {
            // The bar must exist before Downloadsize is assigned below, because that setter writes
            // to it.
            this.progressBar = new ProgressBar ();
            this.progressBar.Maximum = 1;
            this.Filename = filename;
            this.Downloadsize = 0;
            this.Filesize = sizeBytes;
            this.DownloadPath = downloadPath;
            // This is repeated because the earlier setter ran while Filesize was still 0, so State
            // returned 0 regardless.
            this.progressBar.Value = this.State;

        }
        private void NotifyPropertyChanged(string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
