using UnityEngine;

/// <summary>
/// The level end menu's stars (children Star1, Star2, Star3), revealed one by one in real time, as
/// the game is stopped (timeScale 0) at level end.
/// </summary>
public class StarSystem : MonoBehaviour
{
	static readonly float STAR_INTERVAL = 0.5f; // seconds

	/// <summary>
	/// Reveals scheduled by an older animation see a different number and do nothing.
	/// </summary>
	private int animationNo = 0;

	GameObject star (int i)
	{
		return transform.FindChild ("Star" + i).gameObject;
	}

	/// <summary>
	/// Stops a running animation and hides the stars.
	/// </summary>
	public void reset ()
	{
		animationNo++;
		for (int i = 1; i <= 3; i++) {
			star (i).SetActive (false);
		}
	}

	public void startAnimation (int starCount)
	{
		reset ();
		int currentAnimationNo = animationNo;
		for (int i = 1; i <= starCount; i++) {
			int starNo = i;
			InvokeRealTime.invoke (() => {
				if (animationNo == currentAnimationNo) {
					star (starNo).SetActive (true);
					LogManager.Log ("[StarSystem] star " + starNo);
				}
			}, STAR_INTERVAL * starNo);
		}
	}

	/// <summary>
	/// Stops a running animation; the stars stay as they are set.
	/// </summary>
	public void disableAnimation ()
	{
		animationNo++;
	}
}
