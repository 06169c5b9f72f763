// Stand-in for the platform SDK (LServerTest): sends the SDK's server calls to the game server over HTTP.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Posts a call as a form to the game server (http_proxy points the URL at the server stand-in) and
/// hands the answer body to the callback on a later frame, or "" when the call fails.
/// </summary>
public class LServerTest : MonoBehaviour
{
	private const string ServerRoot = "http://users.example:8100/bigbear/";
	private static readonly HttpClient client = new HttpClient();
	private static LServerTest _instance;

	/// <summary>Made on first use, kept across scene loads.</summary>
	public static LServerTest Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("LServerTest");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<LServerTest>();
			}
			return _instance;
		}
	}

	/// <summary>action is the path under the server root, e.g. "user/updateUser".</summary>
	public void getFromServer_(string action, Dictionary<string, string> param, Action<string> callback)
	{
		StartCoroutine(Call(ServerRoot + action, param ?? new Dictionary<string, string>(), callback));
	}

	private IEnumerator Call(string url, Dictionary<string, string> param, Action<string> callback)
	{
		Task<string> post = Post(url, param);
		while (!post.IsCompleted)
		{
			yield return null;
		}
		if (callback != null)
		{
			callback(post.IsCompletedSuccessfully ? post.Result : "");
		}
	}

	private static async Task<string> Post(string url, Dictionary<string, string> param)
	{
		using (HttpResponseMessage answer = await client.PostAsync(url, new FormUrlEncodedContent(param)))
		{
			return answer.IsSuccessStatusCode ? await answer.Content.ReadAsStringAsync() : "";
		}
	}
}
