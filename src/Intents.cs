/*
 * Grants a one-time reward of extra G3 and RPG ammo after the player opens an Android activity
 * through ScoreIntent. ScoreIntent sets intentOpened and calls a static Java method with the
 * current activity. OnApplicationPause then records the pause status and calls GiveGift, which
 * pays out only while paused is true and the CanGetScoreGift preference is not yet 1. Ammo is kept
 * in PlayerPrefs, and the labels show stored ammo plus remaining bullets.
 */
using UnityEngine;
using Parse;
using UnityEngine.UI;

public class Intents : MonoBehaviour
{
	private bool intentOpened;
	public GameObject GiveScorePanle;

	public Text txtG3Ammo;
	public Text txtRPGAmmo;
	// Use this for initialization
	void Start ()
	{
		// Any value other than 1, including a missing key, is stored as 0; once it is 1 it stays
		// 1, so the gift cannot be granted again.
		if(PlayerPrefs.GetInt("CanGetScoreGift",0)!=1)
		{
			PlayerPrefs.SetInt("CanGetScoreGift", 0);
		}
		intentOpened=false;
	}

	public void ScoreIntent()
	{


		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass customClass = new AndroidJavaClass("com.syderia.graps2.MainActivity");
		intentOpened=true;
		customClass.CallStatic("Call", currentActivity);




	}

	private bool paused;

	/// <summary>
	/// paused only follows status after ScoreIntent has run, so a pause before that never sets it;
	/// GiveGift is called on both pause and resume.
	/// </summary>
	void OnApplicationPause(bool status)
	{
		if(intentOpened)
		{
			paused=status;
		}
		GiveGift();
	}

	private void GiveGift()
	{
		// paused turns true when the app is paused after ScoreIntent, so the gift is paid on that
		// call; setting the flag first makes every later call skip this block.
		if((paused)&&(PlayerPrefs.GetInt("CanGetScoreGift")!=1))
		{
			PlayerPrefs.SetInt("CanGetScoreGift", 1);
			int g3ammo=PlayerPrefs.GetInt("G3Ammo");
			int RPGAmmo=PlayerPrefs.GetInt("RPGAmmo");
			PlayerPrefs.SetInt ("GaveScore",1);
			PlayerPrefs.SetInt ("G3Ammo",g3ammo+100);
			PlayerPrefs.SetInt ("RPGAmmo",RPGAmmo+10);
			// Example: G3Ammo 50 becomes 150, and with G3RemainingBullet 30 the label shows 180.
			txtG3Ammo.text=(PlayerPrefs.GetInt("G3Ammo",0)+PlayerPrefs.GetInt("G3RemainingBullet")).ToString();
			txtRPGAmmo.text=(PlayerPrefs.GetInt("RPGAmmo",0)+PlayerPrefs.GetInt("RPGRemainingBullet")).ToString();
			GiveScorePanle.SetActive(false);
		}
	}

}
