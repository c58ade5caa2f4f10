// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms).
using System;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// Null until assigned, so the calls below throw NullReferenceException, while Unity falls
		/// back to a default platform.
		/// </summary>
		public static SocialPlatforms.ISocialPlatform Active { get; set; }

		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void LoadUsers(string[] userIDs, Action<SocialPlatforms.IUserProfile[]> callback)
		{
			Active.LoadUsers(userIDs, callback);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
	}

	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		int rank { get; }
		long value { get; }
		string userID { get; }
	}
}
