/*
 * Downloads a URI over HTTP into a stream, with retries. Both public entry points funnel into
 * DownloadFileRobustImpl, which makes up to ten GET attempts through one HttpClient. After a
 * failed attempt it asks for the remaining bytes with a Range header if the server advertised byte
 * ranges; otherwise it rewinds the output and starts over. Progress is a percentage of the first
 * response's Content-Length, and cancellation is checked on each copy progress event.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using PaintDotNet.IO;

namespace PaintDotNet
{
    internal static class WebHelpers
    {
        public static byte[] DownloadSmallFile(Uri uri)
        {
            using var stream = new MemoryStream();
            WebHelpers.DownloadFile(uri, stream, null);
            // GetBuffer returns the internal buffer, which can be longer than the data, so it is
            // trimmed to Length: 5000 bytes in an 8192-byte buffer yield a 5000-byte array.
            byte[] bytes = stream.GetBuffer();
            Array.Resize(ref bytes, checked((int)stream.Length));
            return bytes;
        }

        public static void DownloadFile(Uri uri, Stream output, ProgressEventHandler? progressCallback)
        {
            // The lambda lets a null callback through; the default token never cancels.
            DownloadFileRobust(uri, output, (s, e) => progressCallback?.Invoke(s, e), default);
        }

        internal static void DownloadFileRobust(Uri uri, Stream output, ProgressEventHandler? progressCallback, CancellationToken cancelToken)
        {
            DownloadFileRobustImpl(uri, output, progressCallback, cancelToken);
        }

        private static void DownloadFileRobustImpl(Uri uri, Stream output, ProgressEventHandler? progressCallback, CancellationToken cancelToken)
        {
            long outputStartPos = output.Position;
            // When writing starts mid-stream, anything after the start position is cut off before
            // downloading.
            if (outputStartPos != 0 && output.Length != outputStartPos)
            {
                output.SetLength(outputStartPos);
            }
            
            using var httpClient = new HttpClient();
            httpClient.Timeout = TimeSpan.FromSeconds(30);
            bool acceptRanges = false;
            long totalContentLength = 0;
            const int retryCount = 10;

            // Implement a high-level retry loop
            for (int retry = 0; retry < retryCount; ++retry)
            {
                try
                {
                    using var request = new HttpRequestMessage(HttpMethod.Get, uri);
                    request.Version = httpClient.DefaultRequestVersion;
                    request.VersionPolicy = httpClient.DefaultVersionPolicy;

                    // Resume from last position, continue the download (or at least try to)
                    if (retry >= 1)
                    {
                        if (acceptRanges)
                        {
                            // Bytes already written become the resume offset: a start at 100 and a
                            // position of 1100 request from byte 1000 onward.
                            long requestRangeStart = output.Position - outputStartPos;
                            if (requestRangeStart == 0)
                            {
                                output.Position = outputStartPos;
                                output.SetLength(outputStartPos);
                            }
                            else
                            {
                                int clampedStart = (int)Math.Min(int.MaxValue, requestRangeStart);
                                request.Headers.Range = new RangeHeaderValue(clampedStart, null);
                            }
                        }
                        else
                        {
                            // Without range support the partial data is discarded and the whole
                            // body is fetched again.
                            output.Position = outputStartPos;
                            output.SetLength(outputStartPos);
                        }
                    }

                    // ResponseHeadersRead returns once headers arrive so the body streams;
                    // blocking on Result wraps failures in AggregateException, which the catch
                    // unwraps.
                    using var response = httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancelToken).Result;
                    response.EnsureSuccessStatusCode();
                        
                    acceptRanges = response.Headers.AcceptRanges.Contains("bytes", StringComparer.OrdinalIgnoreCase);

                    // The total comes only from the first response, since a ranged reply reports
                    // just its own part; a missing header counts as 0 and ends with nothing
                    // written.
                    if (retry == 0)
                    {
                        totalContentLength = response.Content.Headers.ContentLength.GetValueOrDefault();
                        if (totalContentLength == 0)
                        {
                            // No data to download
                            break;
                        }
                    }

                    using Stream networkStream = response.Content.ReadAsStream(cancelToken);
                    EventHandler<CopyStreamEventArgs> progChanged = (sender, e) =>
                    {
                        cancelToken.ThrowIfCancellationRequested();
                        long totalPosition = (output.Position - outputStartPos);
                        // 1000 of 4000 bytes written reports 25.
                        double percent = 100.0 * ((double)totalPosition / totalContentLength);
                        progressCallback?.Invoke(null, new ProgressEventArgs(percent));
                        cancelToken.ThrowIfCancellationRequested();
                    };

                    StreamUtil.CopyStreamWithProgress(networkStream, output, progChanged, 4096);
                    // A completed copy ends the loop.
                    break;
                }
                catch (Exception ex)
                {
                    Exception actualEx;
                    if (ex is AggregateException aex)
                    {
                        var flattenedAex = aex.Flatten();
                        // Only a single inner exception is unwrapped; otherwise the aggregate
                        // itself is tested and falls through to the final rethrow.
                        actualEx = flattenedAex.InnerExceptions.Count == 1 ? flattenedAex.InnerExceptions[0] : aex;
                    }
                    else
                    {
                        actualEx = ex;
                    }

                    if (actualEx is OperationCanceledException)
                    {
                        // A bare throw rethrows the caught exception, possibly still the
                        // aggregate, and cancellation is never retried.
                        throw;
                    }
                    else if (actualEx is IOException ||
                        actualEx is HttpRequestException)
                    {
                        if (actualEx is HttpRequestException hrex &&
                            hrex.StatusCode.HasValue &&
                            hrex.StatusCode.Value == HttpStatusCode.NotFound)
                        {
                            // A 404 would not change on retry, so it fails at once.
                            throw;
                        }
                        else if (retry == 9)
                        {
                            // The tenth and last attempt (retry 9, one below retryCount) lets the
                            // error escape instead of waiting.
                            throw;
                        }

                        // Wait a little, then retry the operation
                        Thread.Sleep(500);
                    }
                    else
                    {
                        // Errors other than I/O and HTTP failures are not retried.
                        throw;
                    }
                }
            }
        }
    }
}
