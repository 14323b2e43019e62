// Stand-in for UnityEngine.Networking.UnityWebRequest and DownloadHandler (Unity engine). Not Unity's code:
// a plain C# stand-in. Get sends a real HTTP GET with HttpClient; a coroutine that yields the operation
// resumes once it has finished or failed (timeout in seconds, 0 = none); on failure the text is empty.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal string m_Text = "";

        public string text
        {
            get { return m_Text; }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        string m_Url;
        Task m_Task;

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest r = new UnityWebRequest();
            r.m_Url = uri;
            return r;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            DownloadHandler handler = downloadHandler;
            int seconds = timeout;
            m_Task = Task.Run(async () =>
            {
                using (CancellationTokenSource cts = seconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(seconds)) : new CancellationTokenSource())
                {
                    try
                    {
                        using (HttpResponseMessage resp = await s_Client.GetAsync(m_Url, cts.Token))
                        {
                            string body = await resp.Content.ReadAsStringAsync(cts.Token);
                            if (handler != null)
                                handler.m_Text = body;
                        }
                    }
                    catch (Exception)
                    {
                        // connection error or timeout: nothing downloaded
                    }
                }
            });
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            Task task = m_Task;
            op.m_IsDone = () => task.IsCompleted;
            op.m_Wait = () => task.Wait();
            return op;
        }
    }
}
