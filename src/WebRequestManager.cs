/*
 * Starts GET requests as coroutines on this component, then hands the callback either the response
 * (as text or bytes) with a null error, or a null result with the error message.
 */
using UnityEngine;
using UnityEngine.Experimental.Networking;
using System.Collections;

class WebRequestManager : MonoBehaviour 
{
	public void getText(string url, TextCallback callback){
		StartCoroutine(GetText(url , callback));
	}
	
	public void getBinary(string url, BinaryCallback callback){
		StartCoroutine(GetBinary(url , callback));
	}
	
	IEnumerator GetText(string url , TextCallback callback)
	{
		UnityWebRequest www = UnityWebRequest.Get(url);
		// The coroutine waits here until the request completes; if this GameObject is deactivated
		// or destroyed first, the coroutine stops and the callback never runs.
		yield return www.Send();
		if(www.isError) {
			callback(null , www.error);
		}else {
			callback(www.downloadHandler.text , null);
		}
		// Releases the request once the callback has returned.
		www.Dispose();
	}

	IEnumerator GetBinary(string url , BinaryCallback callback)
	{
		UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.Send();
		if(www.isError) {
			callback(null , www.error);
		}else {
			callback(www.downloadHandler.data , null);
		}
		www.Dispose();
	}

	public delegate void BinaryCallback(byte[] data , string error);
	public delegate void TextCallback(string text , string error);
}
