/*
 * Downloads a file from the typed address into the working directory, resuming from an existing
 * file of the same name, and lists each download in the collection bound as the window's data
 * context.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace FileDownloader
{
    public partial class MainWindow : Window
    {
        private ObservableCollection<DownloadFileInfo> downloadList = new();

        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = this.downloadList;
        }

        private async void DownloadButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DownInfo downInfo = new DownInfo();
                downInfo.serverUri = new Uri(this.AddressTextBox.Text);
                downInfo.fileName = Path.GetFileName(downInfo.serverUri.AbsolutePath);
                string path = downInfo.fileName;
                // An existing file's length becomes the start offset, so an earlier partial
                // download is continued.
                if (File.Exists(path))
                {
                    downInfo.offset = new FileInfo(path).Length;
                }
                DownloadFileInfo fileInfo = null;
                await Downloader.Download(downInfo, path, new Progress<long>(length =>
                {
                    // Progress posts to the UI thread, so the entry is added once, on the first
                    // report, sized from offset and ContentLength as they stand then: offset 4
                    // plus 6 gives 10.
                    if (fileInfo == null)
                    {
                        fileInfo = new DownloadFileInfo(downInfo.fileName, (ulong)(downInfo.offset + downInfo.ContentLength), path);
                        this.downloadList.Add(fileInfo);
                    }
                    fileInfo.Downloadsize = (ulong)length;
                }));
            }
            catch (Exception ex)
            {
                // Catches a malformed address and download failures alike, since an async void
                // handler has no caller to receive them.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
