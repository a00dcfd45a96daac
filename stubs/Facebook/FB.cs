// Stand-in for the sign-in service (Facebook.Unity): a sign-in service is not rebuilt. It signs in
// one local user, whose id, name and friends come from the environment:
//   FACEBOOK_USER="id:name"   FACEBOOK_FRIENDS="id:name,id:name"
// so that two players on one machine can be each other's friends. Without FACEBOOK_USER nobody
// can sign in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }

	class Result : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public IEnumerable<string> To { get; set; } = new string[0];
	}

	public static class FB
	{
		public static bool IsLoggedIn { get; private set; }

		static string[] User() => (Environment.GetEnvironmentVariable("FACEBOOK_USER") ?? "").Split(new[] { ':' }, 2);
		static IEnumerable<string[]> Friends() => (Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "")
			.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split(new[] { ':' }, 2));

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = User().Length == 2;
			callback(new Result { Error = IsLoggedIn ? null : "No user to sign in", Cancelled = !IsLoggedIn });
		}

		/// <summary>Answers "me" (id, name) and "me/friends" (data: a list of id, name).</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			var result = new Result();
			if (!IsLoggedIn) result.Error = "Not signed in";
			else if (query.StartsWith("me/friends"))
				result.ResultDictionary["data"] = Friends().Select(f => (object)new Dictionary<string, object> { { "id", f[0] }, { "name", f.Length > 1 ? f[1] : f[0] } }).ToList();
			else if (query.StartsWith("me"))
			{
				result.ResultDictionary["id"] = User()[0];
				result.ResultDictionary["name"] = User()[1];
			}
			else result.Error = "Unknown query";
			callback(result);
		}

		/// <summary>Invites every friend of the signed-in user.</summary>
		public static void AppRequest(string message, FacebookDelegate<IAppRequestResult> callback)
		{
			callback(new Result { To = IsLoggedIn ? Friends().Select(f => f[0]).ToArray() : new string[0], Cancelled = !IsLoggedIn });
		}
	}
}
