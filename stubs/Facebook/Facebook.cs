// Stand-in for the Facebook SDK, a sign-in service: the signed-in user is whoever a test sets in
// FB.user; with no user the login is cancelled. Graph "/me" and "/me/picture" answer from that user.
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult { UnityEngine.Texture2D Texture { get; } }
	public interface IAppRequestResult : IResult { }
	public interface IAppInviteResult : IResult { }
	public interface IShareResult : IResult { }

	class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
		public UnityEngine.Texture2D Texture { get; set; }
		public IDictionary<string, object> ResultDictionary => RawResult == null ? null : Json.Deserialize(RawResult) as IDictionary<string, object>;
	}

	/// <summary>The Facebook account a test signs in with.</summary>
	public class FacebookUser
	{
		public string id, firstName, email, pictureUrl;
		/// <summary>Friends who play, and friends who can be invited.</summary>
		public List<FacebookUser> friends = new List<FacebookUser>(), invitable = new List<FacebookUser>();
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		/// <summary>The account that signs in; null cancels every login.</summary>
		public static FacebookUser user;
		/// <summary>Graph paths (e.g. "me/picture") whose requests fail, as a dropped connection would.</summary>
		public static readonly List<string> failing = new List<string>();
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}
		/// <summary>
		/// Does nothing here, whereas the SDK logs an app activation event.
		/// </summary>
		public static void ActivateApp() { }
		public static void LogOut() => AccessToken.CurrentAccessToken = null;
		/// <summary>
		/// Never checks IsInitialized, whereas the SDK fails when called before FB.Init; no login
		/// dialog appears and the callback runs at once, signing in FB.user or cancelling when it
		/// is null.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (user != null) AccessToken.CurrentAccessToken = new AccessToken { UserId = user.id, Permissions = permissions ?? new string[0] };
			callback?.Invoke(new Result { Cancelled = user == null, RawResult = "{}", AccessToken = AccessToken.CurrentAccessToken });
		}
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			var result = new Result();
			string path = query.Split('?')[0].TrimStart('/');
			if (!IsLoggedIn || user == null) result.Error = "not logged in";
			else if (failing.Contains(path)) result.Error = "connection lost";
			else if (path == "me")
			{
				var me = new Dictionary<string, object> { { "id", user.id }, { "first_name", user.firstName } };
				if (user.email != null) me["email"] = user.email;
				result.RawResult = Json.Serialize(me);
			}
			else if (path == "me/friends" || path == "me/invitable_friends")
				result.RawResult = Json.Serialize(new Dictionary<string, object> { { "data", (path == "me/friends" ? user.friends : user.invitable).ConvertAll(f => (object)new Dictionary<string, object> {
					{ "id", f.id }, { "name", f.firstName }, { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", f.pictureUrl } } } } } }) } });
			else if (path == "me/picture") result.RawResult = Json.Serialize(new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", user.pictureUrl } } } });
			else result.Error = "unknown path " + path;
			callback?.Invoke(result);
		}
		/// <summary>What the scripts sent: app requests (their recipients), shared links, purchases and photo posts.</summary>
		public static readonly List<string> sent = new List<string>();

		/// <summary>
		/// The SDK shows a request dialog; here the recipients are recorded and the callback gets a
		/// reply at once, holding only a cancelled flag when no user is set.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			var recipients = new List<object>(to ?? new string[0]);
			sent.Add("request " + string.Join(",", recipients));
			var reply = user == null ? new Dictionary<string, object> { { "cancelled", true } } : new Dictionary<string, object> { { "request", sent.Count.ToString() }, { "to", recipients } };
			callback?.Invoke(new Result { RawResult = Json.Serialize(reply) });
		}
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			sent.Add("share " + contentURL + " " + contentTitle);
			callback?.Invoke(new Result { RawResult = "{\"postId\":\"" + sent.Count + "\"}", Cancelled = user == null });
		}
		/// <summary>
		/// Only recorded here; the SDK sends it as an app event.
		/// </summary>
		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) => sent.Add("purchase " + logPurchase + " " + currency);
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, UnityEngine.WWWForm formData)
		{
			sent.Add("post " + query);
			callback?.Invoke(IsLoggedIn ? new Result { RawResult = "{\"id\":\"" + sent.Count + "\"}" } : new Result { Error = "not logged in" });
		}

		/// <summary>Back to a fresh device: not initialized, nobody signed in, nothing sent.</summary>
		public static void Reset()
		{
			sent.Clear();
			failing.Clear();
			user = null;
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
		}
	}
}
