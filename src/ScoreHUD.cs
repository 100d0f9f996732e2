using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The plus-score popup. Kills while it shows add to the sum; it hides showTime seconds after the
/// last one. specificCongratePush shows 0 disarm or 1 headshot.
/// </summary>
public class ScoreHUD : MonoBehaviour
{
	public static bool isShowing;
	private static ScoreHUD instance;
	private static int plusScore;

	public Text txtPlusScore;
	public Text txtCongrate;
	public float showTime = 2f;

	void Awake ()
	{
		instance = this;
		isShowing = false;
	}

	public static void ShowPlusScore (int score)
	{
		plusScore = score;
		instance.Show();
	}

	public static void UpdatePlusScore (int score)
	{
		plusScore += score;
		instance.Show();
	}

	public static void specificCongratePush (int kind)
	{
		instance.txtCongrate.text = kind == 1 ? "Headshot!" : "Disarmed!";
		instance.txtCongrate.gameObject.SetActive(true);
	}

	void Show ()
	{
		isShowing = true;
		txtPlusScore.text = "+" + plusScore;
		txtPlusScore.gameObject.SetActive(true);
		StopCoroutine("Hide");
		StartCoroutine("Hide");
	}

	IEnumerator Hide ()
	{
		yield return new WaitForSeconds(showTime);
		isShowing = false;
		txtPlusScore.gameObject.SetActive(false);
		txtCongrate.gameObject.SetActive(false);
	}
}
