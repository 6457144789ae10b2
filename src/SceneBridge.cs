/*
 * Keeps one component alive across scene loads to carry per-second rates and totals for played
 * games; ResetPlayedData zeroes the totals but leaves both per-second rates unchanged.
 */
using UnityEngine;

public class SceneBridge : MonoBehaviour
{
	public static SceneBridge instance;

	public double spPerSecond;
	public double cashPerSecond;
	public int playedGamesCount;
	public double earnedSp;
	public double earnedCash;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}

		DontDestroyOnLoad (gameObject);
	}

	public void ResetPlayedData()
	{
		playedGamesCount = 0;
		earnedSp = 0;
		earnedCash = 0;
	}

	void OnDestroy()
	{
	}
}
