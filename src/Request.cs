/*
 * Fetches a web time off the main thread and stores it in Values. AskForWebTime clears the stored
 * web timestamp and raises a flag. The next Update then starts the GetWebTime coroutine, which
 * runs a raw HTTP request on a worker thread and fills the shared AsyncValue. Once the coroutine
 * marks it Loaded, Update copies the result, or -1 on error, into Values and records the gap to
 * the local time. It then resets the state to NotLoaded for the next request.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class Request : MonoBehaviour 
{
    private static Request instance;

    /// <summary>
    /// The result is shared between the worker thread, which writes value and exception, and the
    /// main thread, which reads them only after state becomes Loaded.
    /// </summary>
    public class AsyncValue
    {
        public int value;
        public StateEnum state;
        public Exception exception;

        public enum StateEnum
        {
            NotLoaded,
            Loading,
            Loaded,
        };
    };

    private bool TryToGetWebTime;

    AsyncValue mWebTime = new AsyncValue();

    private Request()
    {
    }

    public static Request Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

	public void Update () 
	{
        if (TryToGetWebTime)
        {
            TryToGetWebTime = false;

            // A request that arrives while a fetch is Loading is dropped, not queued.
            if (mWebTime.state == AsyncValue.StateEnum.NotLoaded)
            {
                Debug.Log("-- START --\n");
                StartCoroutine(GetWebTime(mWebTime));
                Debug.Log("-- STOP --\n");
            }
            else
            {
                Debug.LogWarning("-- SKIP --\n");
            }
        }

        if (mWebTime.state == AsyncValue.StateEnum.Loaded)
        {
            mWebTime.state = AsyncValue.StateEnum.NotLoaded;
            if (mWebTime.exception is Exception)
            {
                Debug.Log(">> Oups!\n");
                Debug.LogException(mWebTime.exception);

                Values.LifeUsedWebTimestamp.val = -1;
            }
            else
            {
                Debug.Log(">> Super!\n");

                Debug.Log("" + mWebTime.value + "\n");
                Values.LifeUsedWebTimestamp.val = mWebTime.value;

                // Stored as an absolute gap in seconds, so it does not tell which clock is ahead.
                Values.WebAndLocalTimestampDiff = Mathf.Abs(mWebTime.value - Values.getTimeStamp());
            }
        }
	}

    public void AskForWebTime()
    {
        Values.LifeUsedWebTimestamp.val = -1;
        Values.WebAndLocalTimestampDiff = -1;
        TryToGetWebTime = true;
    }

    public IEnumerator GetWebTime(AsyncValue retVal)
    {
        retVal.state = AsyncValue.StateEnum.Loading;
        retVal.exception = null;

        retVal.value = -1;

        // Yields one frame, then runs the blocking socket work on its own thread, yielding each
        // frame until it ends.
        yield return null;

        Thread work = new Thread(() => {
        try
        {
            byte[] buf = Encoding.UTF8.GetBytes("GET /actualtime.cgi?lzbc=siqm9b HTTP/1.0\r\n\r\n");

            Uri server = new Uri("http://" + (Environment.GetEnvironmentVariable("WEB_TIME_HOST") ?? "nist.time.gov"));
            using (TcpClient tcp = new TcpClient(server.Host, server.Port))
            using (StreamReader reader = new StreamReader(tcp.GetStream()))
            {
                reader.BaseStream.Write(buf, 0, buf.Length);
                reader.BaseStream.Flush();

                string line = reader.ReadToEnd();

                // Skips "time=" plus the one character after it, then takes the text up to the
                // next double quote; any network or parse failure is caught below and stored as
                // the exception.
                int start = line.IndexOf("time=") + 6;
                int end = line.IndexOf("\"", start);

                string t = line.Substring(start, end - start);

                DateTime st = new DateTime(1970, 1, 1);
                // The parsed number is divided by 1000 and added as milliseconds, so it is read as
                // microseconds; for example, 1000000000000000 becomes 1000000000 seconds after the
                // epoch.
                st = st.AddMilliseconds((double)(ulong.Parse(t) / 1000));

                DateTime origin = new DateTime(1970,1,1,8,0,0, DateTimeKind.Utc);
                // The result counts seconds from origin, eight hours after the Unix epoch, so the
                // example above gives 1000000000 - 28800 = 999971200.
                int diff = (int)(st - origin).TotalSeconds;

                retVal.value = diff;
            }
        }
        catch (Exception exception)
        {

            retVal.exception = exception;
        }
        });
        work.Start();
        while (work.IsAlive)
            yield return null;

        // Loaded is set on the main thread only after the worker has ended, and only then does
        // Update read the fields.
        isDone(retVal);
    }

    void isDone(AsyncValue retVal)
    {
        retVal.state = AsyncValue.StateEnum.Loaded;
    }
}
