/*
 * Checks Downloader.Download against a local HttpListener: it must ask for the range from the
 * given offset, keep that offset on 206, restart from zero on 200, and throw on 404.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using FileDownloader;
using Xunit;

public class DownloaderTests
{
    /// <summary>
    /// Covers a fresh download, a resume, a server ignoring the range, and an error status.
    /// </summary>
    [Theory]
    [InlineData(0, 200)]
    [InlineData(4, 206)]
    [InlineData(4, 200)]
    [InlineData(0, 404)]
    public async Task Download(int offset, int status)
    {
        byte[] data = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, data[..offset]);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:8089/");
        listener.Start();
        DownInfo downInfo = new DownInfo { serverUri = new Uri("http://127.0.0.1:8089/"), offset = offset };
        // The request is started before accepting so GetContextAsync receives it.
        Task download = Downloader.Download(downInfo, path, new Progress<long>());
        HttpListenerContext context = await listener.GetContextAsync();
        Assert.Equal("bytes=" + offset + "-", context.Request.Headers["Range"]);
        // With 206 only bytes from the offset are sent; otherwise all 10, so the file must be
        // rewritten, not appended.
        int start = status == 206 ? offset : 0;
        context.Response.StatusCode = status;
        context.Response.Close(data[start..], true);
        listener.Stop();
        if (status == 404)
        {
            await Assert.ThrowsAsync<HttpRequestException>(() => download);
            return;
        }
        await download;
        // ContentLength must equal the bytes sent, and the file must end holding all ten bytes.
        Assert.Equal(start, downInfo.offset);
        Assert.Equal(data.Length - start, downInfo.ContentLength);
        Assert.Equal(data, File.ReadAllBytes(path));
    }
}
