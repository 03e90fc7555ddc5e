using System;

namespace FileDownloader
{
    public class DownInfo
    {
        public System.Uri serverUri = null;
        public string fileName = null;
        /// <summary>
        /// Byte position where an interrupted download resumes.
        /// </summary>
        public long offset = 0;
        public long ContentLength = 0;
    };
}
