/*
 * Downloads an image from the configured address when the component starts and shows it on the
 * UITexture on the same object. It keeps the texture so that it can be destroyed along with the
 * component.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Simple example script of how a UITexture can be assigned a downloaded texture.
/// If you want to display an icon that you can download, then this is what you
/// want to base your work off of. Attach this to a respective widget to have it
/// display the specified image. Attaching this script to anything but a widget
/// will have no effect.
/// </summary>

[RequireComponent(typeof(UITexture))]
public class DownloadTexture : MonoBehaviour
{
	public string url = "http://www.yourwebsite.com/logo.png";
	public bool pixelPerfect = true;

	Texture2D mTex;

	IEnumerator Start()
	{
		WWW www = new WWW(url);
		// Start runs as a coroutine, so this waits for the request to finish without blocking the
		// frame.
		yield return www;

		mTex = www.texture;

		// The widget is changed only when the request yielded a texture.
		if (mTex != null)
		{
			UITexture tex = GetComponent<UITexture>();
			tex.mainTexture = mTex;
			if (pixelPerfect) tex.MakePixelPerfect();
		}
		www.Dispose();
	}

	void OnDestroy ()
	{
		// The downloaded texture is a runtime object, so it is destroyed here to free it with the
		// component.
		if (mTex != null) Destroy(mTex);
	}
}
