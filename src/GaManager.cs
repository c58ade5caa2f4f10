using UnityEngine;

/// <summary>
/// Wrapper over the GoogleAnalyticsV4 component on the same GameObject, which is looked up on every
/// access.
/// </summary>
public class GaManager : MonoBehaviour {
	//ga must filled in start envent
	GoogleAnalyticsV4 ga {
		get{
			return GetComponent<GoogleAnalyticsV4>();
		}
	}

	void Start()
	{
		DorteTor.Timer.start ("GaManager.Start()");
		// A failure to start the session is logged and swallowed so that startup goes on.
		try{
			ga.StartSession();
		}catch(UnityEngine.UnityException e){
			LogManager.Log (e);
		}
		DorteTor.Timer.stop ("GaManager.Start()", true, false);
	}

	
	#region metods
	/// <summary>
	/// Log the specified _category and _action.
	/// </summary>
	/// <param name="_category">Category.</param>
	/// <param name="_action">Action.</param>
	public void Log(string _category, string _action)
	{
		// The two-argument form sends no label and a value of 0.
		ga.LogEvent (_category, _action, null, 0);
	}	
	/// <summary>
	/// Log the specified _category, _action, _label and value.
	/// </summary>
	/// <param name="_category">Category.</param>
	/// <param name="_action">Action.</param>
	/// <param name="_label">Label.</param>
	/// <param name="value">Value.</param>
	public void Log(string _category, string _action, string _label, long value)
	{
		ga.LogEvent (_category, _action, _label, value);
	}
	#endregion

	public void Test (){
		GameSession.analytics.Log ("TestCategory", "TestEvent");
	}
}
