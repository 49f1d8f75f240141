using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Sends the game's HTTP requests off the main thread: one POST per request, in the order they were
/// sent, from a single worker thread. The body is Request.toJson(); a reply body goes to
/// EventCenter.notifyHttpResponse, a failure to notifyHttpException, both on the worker thread
/// (the screens queue their work to Update themselves).
/// The address is the selected partition server's url; before one is selected it is the first url:
/// the GAME_SERVER_URL environment variable, else http://127.0.0.1:8800/.
/// </summary>
public class HttpThread
{
    public const string UNABLE_GET_RESPONSE = "Unable to get a response from the game server.";
    public const string SERVER_URL_VARIABLE = "GAME_SERVER_URL";
    public const string DEFAULT_SERVER_URL = "http://127.0.0.1:8800/";
    public const int TIMEOUT_SECONDS = 20;

    private HttpClient client;
    private BlockingCollection<Request> queue = new BlockingCollection<Request>();
    private Thread worker;

    /// <summary>
    /// Requests sent whose reply (or failure) has not been handed on yet.
    /// </summary>
    public int pending;

    public HttpThread()
    {
        client = new HttpClient();
        client.Timeout = TimeSpan.FromSeconds(TIMEOUT_SECONDS);
        worker = new Thread(run);
        worker.IsBackground = true;
        worker.Name = "HttpThread";
        worker.Start();
    }

    /// <summary>
    /// The first url, the one GET_PARTITION_SERVER goes to.
    /// </summary>
    public static string firstUrl()
    {
        string url = Environment.GetEnvironmentVariable(SERVER_URL_VARIABLE);
        if (string.IsNullOrEmpty(url))
        {
            url = DEFAULT_SERVER_URL;
        }
        return url;
    }

    /// <summary>
    /// The url requests go to now: the selected partition server's, else the first url.
    /// </summary>
    public string serverUrl()
    {
        PartitionServer server = PartitionServerController.getInstance().curServer;
        if (server != null && !string.IsNullOrEmpty(server.url))
        {
            return server.url;
        }
        return firstUrl();
    }

    public void sendHttpRequest(Request request)
    {
        Interlocked.Increment(ref pending);
        queue.Add(request);
    }

    /// <summary>
    /// The game ends: requests still waiting are dropped, the one under way is cut short, and the
    /// worker ends, so that no reply arrives once the game has gone.
    /// </summary>
    public void stop()
    {
        queue.CompleteAdding();
        Request dropped;
        while (queue.TryTake(out dropped))
        {
        }
        client.CancelPendingRequests();
        worker.Join();
    }

    private void run()
    {
        foreach (Request request in queue.GetConsumingEnumerable())
        {
            try
            {
                send(request);
            }
            catch (Exception e)
            {
                // A failing handler must not stop the requests queued behind it.
                Debug.LogError("HttpThread: handling " + request.Type + " failed: " + e);
            }
            Interlocked.Decrement(ref pending);
        }
    }

    private void send(Request request)
    {
        string body;
        try
        {
            StringContent content = new StringContent(request.toJson(), Encoding.UTF8, "application/json");
            using (HttpResponseMessage reply = client.PostAsync(serverUrl(), content).GetAwaiter().GetResult())
            {
                if (!reply.IsSuccessStatusCode)
                {
                    onApplicationLaunched.eventCenter.notifyHttpException(request, "HTTP " + (int)reply.StatusCode + " " + reply.ReasonPhrase);
                    return;
                }
                body = reply.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }
        catch (HttpRequestException)
        {
            onApplicationLaunched.eventCenter.notifyHttpException(request, UNABLE_GET_RESPONSE);
            return;
        }
        catch (OperationCanceledException)
        {
            // HttpClient reports its time-out this way.
            onApplicationLaunched.eventCenter.notifyHttpException(request, UNABLE_GET_RESPONSE);
            return;
        }
        onApplicationLaunched.eventCenter.notifyHttpResponse(request, body);
    }
}
