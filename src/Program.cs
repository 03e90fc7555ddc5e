/*
 * Resumes an HTTP download into a local file. A ranged GET starts at the stored offset, the body
 * is streamed to disk, and the file's growing length is reported as progress. DownInfo carries the
 * offset in and the response length out.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace FileDownloader
{
    public class DownInfo
    {
        public Uri serverUri = null;
        public string fileName = null;
        public long offset = 0;
        public long ContentLength = 0;
    };

    public static class Downloader
    {
        private static HttpClient client = new HttpClient();

        public static async Task Download(DownInfo downInfo, string path, IProgress<long> progress)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, downInfo.serverUri);
            request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(downInfo.offset, null);
            // ResponseHeadersRead returns once the headers arrive, so the body is streamed rather
            // than buffered whole.
            using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                // A success status other than 206 means the range was not honoured and the whole
                // file is coming, so the file is recreated from the start instead of appended to.
                if (response.StatusCode != HttpStatusCode.PartialContent)
                {
                    downInfo.offset = 0;
                }
                // With a range this is the remaining byte count rather than the full size; it is 0
                // when the header is absent.
                downInfo.ContentLength = response.Content.Headers.ContentLength ?? 0;
                using (Stream body = await response.Content.ReadAsStreamAsync())
                using (FileStream file = new FileStream(path, downInfo.offset == 0 ? FileMode.Create : FileMode.Append))
                {
                    byte[] buffer = new byte[81920];
                    int read;
                    // Reports the total bytes on disk, including earlier partial data, once before
                    // the loop and after each chunk.
                    progress.Report(file.Length);
                    while ((read = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await file.WriteAsync(buffer, 0, read);
                        progress.Report(file.Length);
                    }
                }
            }
        }
    }
}
