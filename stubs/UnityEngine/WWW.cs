// Stands in for UnityEngine.WWW and WWWForm: a real HTTP GET/POST (System.Net) to loopback only, run on a
// worker thread; reading its state waits for the answer, so on the frame clock a request ends within a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		readonly ManualResetEvent finished = new ManualResetEvent(false);
		volatile bool done;
		byte[] data = new byte[0];
		string err;

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsLoopback)
				ThreadPool.QueueUserWorkItem(_ => Run(postData, headers));
			else
			{
				err = "Cannot resolve destination host";
				done = true;
				finished.Set();
			}
		}

		void Run(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
				req.Timeout = 10000;
				req.Proxy = null;
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
							req.ContentType = h.Value;
						else
							req.Headers[h.Key] = h.Value;
				if (postData != null)
				{
					req.Method = "POST";
					if (req.ContentType == null)
						req.ContentType = "application/x-www-form-urlencoded";
					using (Stream s = req.GetRequestStream())
						s.Write(postData, 0, postData.Length);
				}
				using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
					Read(res);
			}
			catch (WebException e)
			{
				err = e.Message;
				HttpWebResponse res = e.Response as HttpWebResponse;
				if (res != null)
				{
					err = (int)res.StatusCode + " " + res.StatusDescription;
					Read(res);
				}
			}
			catch (Exception e)
			{
				err = e.Message;
			}
			done = true;
			finished.Set();
		}

		void Read(HttpWebResponse res)
		{
			using (MemoryStream m = new MemoryStream())
			{
				res.GetResponseStream().CopyTo(m);
				data = m.ToArray();
			}
		}

		bool Settle()
		{
			finished.WaitOne(15000);
			return done;
		}

		public bool isDone { get { return Settle(); } }
		public string error { get { return Settle() ? err : null; } }
		public byte[] bytes { get { return Settle() ? data : new byte[0]; } }
		public string text { get { return Settle() ? new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF') : ""; } }
		/// <summary>
		/// Unity decodes the downloaded image into the texture; this stub returns a blank 2x2
		/// Texture2D for any reply without an error, whatever the bytes are.
		/// </summary>
		public Texture2D texture { get { return Settle() && err == null ? new Texture2D(2, 2) : null; } }
		/// <summary>
		/// Unity's Dispose aborts an unfinished request; here it does nothing and the worker thread
		/// runs on.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0)
				body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
	}
}
