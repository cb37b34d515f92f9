// Plain stand-in for Unity's WWW and WWWForm (namespace UnityEngine). There is no network here: a request
// never reaches any address and completes at once with no response (empty text).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(System.Uri.EscapeDataString(fieldName) + "=" + System.Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public class WWW : System.IDisposable
    {
        public WWW(string url, WWWForm form)
        {
            Debug.Log("WWW: not sent (no network): " + url);
        }

        public bool isDone => true;

        public string text => "";

        public void Dispose() { }
    }
}
