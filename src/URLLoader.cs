/*
 * Downloads a file over HTTP into a folder below the sandbox and reports its state to subscribed
 * listeners. Load opens the response synchronously through GetResponse, which can block for up to
 * the five-second timeout. It then hands the response to the FetchStream coroutine, which reads at
 * most 1024 bytes per frame and appends each chunk to the file through Loader.AppendData. Statuses
 * go OPEN, then PROGRESS steps, then DONE, with ERROR on a failed request or read and STOP when
 * Close is called.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using UnityEngine;
using Util;

internal class URLLoader : MonoBehaviour
{
    public delegate void StatusListener(LoaderStatus status, string response);

    #region Private fields

    private const float _progressDif = 0.1f;

    private const int _bufSize = 1024;

    private const int _timeout = 5000;

    private int _bytesLoaded;

    private int _bytesTotal;

    private float _progress;

    private string _fileName;

    private string _filePath;

    private bool _loadingAllowed;

    #endregion

    public event StatusListener StatusListeners;

    public float Progress
    {
        get { return _progress; }
    }

    public void Load(string url, string directory, StatusListener listener = null)
    {
        var uri = new Uri(url);

        _fileName = Path.GetFileName(uri.LocalPath);
        _filePath = directory;

        // The listener is added before the request, so it also hears OPEN or ERROR. Each call adds
        // it again, so a listener passed to two Load calls receives each status twice.
        StatusListeners += listener;

        HttpWebResponse response = GetResponse(url);
        if (response == null)
            return;

        _bytesLoaded = 0;
        _progress = 0;
        // ContentLength is -1 when unknown; then no progress is reported, only DONE at the end.
        _bytesTotal = (int) response.ContentLength;
        _loadingAllowed = true;

        StartCoroutine(FetchStream(response));
    }

    private IEnumerator FetchStream(HttpWebResponse response)
    {
        using (Stream responseStream = response.GetResponseStream())
        {
            if (responseStream != null)
            {
                int count;

                // The loop ends after a zero-byte read, when Close clears _loadingAllowed, or when
                // the stream stops being readable. Only the zero-byte read reports DONE.
                do
                {
                    var buf = new byte[_bufSize];

                    try
                    {
                        count = responseStream.Read(buf, 0, _bufSize);
                        // The chunk is trimmed to the bytes actually read, so the file gets no
                        // padding, and a final zero-byte read appends an empty array.
                        if (count < _bufSize) Array.Resize(ref buf, count);
                        Loader.AppendData(_filePath, _fileName, buf);
                    }
                    catch (Exception ex)
                    {
                        OnStatusChange(LoaderStatus.ERROR, ex.Message);

                        yield break;
                    }

                    _bytesLoaded += count;

                    LogProgress(count == 0);

                    yield return null;
                } while (_loadingAllowed && responseStream.CanRead && count > 0);

                responseStream.Close();
            }
        }
    }

    /// <summary>
    /// Logging loading progress.
    /// </summary>
    private void LogProgress(bool finished)
    {
        // Progress is reported only after it grows by at least 0.1 percentage points. For 10240
        // bytes in total, the first 1024-byte chunk gives 10, which is sent as "10.0%" and stored
        // in _progress.
        float percent = ((float) _bytesLoaded/(float) _bytesTotal)*100;

        if (finished)
        {
            OnStatusChange(LoaderStatus.DONE, "100% Completed");
        }
        else if (percent - Progress >= _progressDif)
        {
            OnStatusChange(LoaderStatus.PROGRESS, String.Format("{0}%", percent.ToString("0.0")));
            _progress = percent;
        }
    }

    /// <summary>
    /// Create HTTP request and check response code.
    /// </summary>
    /// <param name="url">URL address for loading file.</param>
    /// <returns>Return HTTPWebResponse if response code equal 200 of 302 then return null. 
    /// 200 - Response OK
    /// 302 - File moved
    /// </returns>
    private HttpWebResponse GetResponse(string url)
    {
        var request = (HttpWebRequest) WebRequest.Create(url);

        request.Method = "GET";
        request.Timeout = _timeout;
        request.Proxy = null;

        HttpWebResponse tempResponse;
        try
        {
            // HttpWebRequest.GetResponse throws a WebException for error statuses such as 404 or
            // 500, so those reach the catch and report the exception's message.
            tempResponse = (HttpWebResponse) request.GetResponse();
        }
        catch (Exception ex)
        {
            OnStatusChange(LoaderStatus.ERROR, ex.Message);
            return null;
        }

        // Only 200 and 302 are passed on. Any other status that arrives without an exception is
        // reported as ERROR, and its response is closed.
        if (tempResponse.StatusCode == HttpStatusCode.OK
            || tempResponse.StatusCode == HttpStatusCode.Found)
        {
            OnStatusChange(LoaderStatus.OPEN, tempResponse.StatusCode.ToString());

            return tempResponse;
        }
        
        OnStatusChange(LoaderStatus.ERROR, "(404) Not Found");
        tempResponse.Close();

        return null;
    }

    /// <summary>
    /// Stop loading process.
    /// </summary>
    public void Close()
    {
        _loadingAllowed = false;

        // STOP carries the last reported progress, not the bytes read since that report.
        OnStatusChange(LoaderStatus.STOP, String.Format("{0}%", Progress.ToString("0.0")));
    }

    protected virtual void OnStatusChange(LoaderStatus status, string response = null)
    {
        StatusListener handler = StatusListeners;
        if (handler != null) handler(status, response);
    }
}
