// Stand-in for Unity's web requests (UnityWebRequest, WWW): no network here; a file:// address is read, any other answers with an error.
using System;
using System.IO;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data;
	}

	public class UnityWebRequestAsyncOperation
	{
	}

	public class UnityWebRequest
	{
		readonly string url;
		public string error;
		public DownloadHandler downloadHandler = new DownloadHandler();

		UnityWebRequest(string url) { this.url = url; }
		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			error = Fetch(url, out downloadHandler.data);
			return new UnityWebRequestAsyncOperation();
		}
		public void Dispose() { }

		// Reads a file:// address; any other gives an error message.
		internal static string Fetch(string url, out byte[] data)
		{
			data = null;
			try
			{
				if (url == null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return "Cannot connect to destination host";
				data = File.ReadAllBytes(new Uri(url).LocalPath);
				return null;
			}
			catch (Exception e) { return e.Message; }
		}
	}
}

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly byte[] bytes;

		public WWW(string url)
		{
			Networking.UnityWebRequest.Fetch(url, out bytes);
		}

		// The image read, or null when the request failed.
		public Texture2D texture
		{
			get
			{
				if (bytes == null) return null;
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }
	}
}

namespace UnityEngine
{
	// Engine addition for the downloads above and Panel_Rank: no image decoder here, so only the bytes' presence counts.
	public partial class Texture2D
	{
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}
}
