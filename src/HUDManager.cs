using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The game scene's HUD: bullets, score, wave number, health fill, the gun in hand, the next-wave
/// dialog and the game-over panel. The static members serve callers that hold no reference.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public delegate void ResetAction();
	public static event ResetAction OnresetGame;
	public static Text SkipConverseTxt;
	private static HUDManager instance;

	public Text txtBullet;
	public Text txtScore;
	public Text txtWave;
	public Text txtNextWave;
	public Text txtSkipConverse;
	public Image HealthBar;
	public GameObject[] GunIcons;
	public GameObject NextWavePanel;
	public GameObject GameOverPanel;
	public Player player;

	void Awake ()
	{
		instance = this;
		SkipConverseTxt = txtSkipConverse;
	}

	/// <summary>
	/// An infinite weapon shows no magazine count.
	/// </summary>
	public static void updateNBullet (int bullet, int magazine, bool infinite)
	{
		instance.txtBullet.text = bullet + " / " + (infinite ? "∞" : magazine.ToString());
	}

	public static void updateScore ()
	{
		instance.txtScore.text = SmartWaveManager.TotalScore.ToString();
	}

	public static void updateWave ()
	{
		instance.txtWave.text = SmartWaveManager.wavenumber.ToString();
	}

	public void HPControler ()
	{
		HealthBar.fillAmount = Mathf.Clamp(player.PlayerHealth / player._playerHealth, 0, 1);
	}

	public void ChangeGunHUD (int gun)
	{
		for (int i = 0; i < GunIcons.Length; i++)
		{
			GunIcons[i].SetActive(i == gun);
		}
	}

	public void NextWaveDialog (int wave, int G3Added, int RPGAdded, float seconds)
	{
		txtNextWave.text = "Wave " + wave + "  +" + G3Added + " G3  +" + RPGAdded + " RPG";
		NextWavePanel.SetActive(true);
		StopCoroutine("HideNextWave");
		StartCoroutine("HideNextWave", seconds);
	}

	IEnumerator HideNextWave (float seconds)
	{
		yield return new WaitForSeconds(seconds);
		NextWavePanel.SetActive(false);
	}

	public void GameOver ()
	{
		GameOverPanel.SetActive(true);
	}

	/// <summary>
	/// The HUD's reset button.
	/// </summary>
	public void ResetGame ()
	{
		if (OnresetGame != null)
		{
			OnresetGame();
		}
	}
}
