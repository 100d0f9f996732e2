using UnityEngine;

/// <summary>
/// The game scene's shared sounds. The enemies cycle through the static miss and tank-shot
/// sources with the static indices.
/// </summary>
public class SFXManager : MonoBehaviour
{
	public static AudioSource[] InfantryMissSFX;
	public static AudioSource[] TankBulletSFX;
	public static AudioSource[] VehicleMissSFX;
	public static int InfIndext;
	public static int TankIndext;
	public static int VehIndext;

	public AudioSource OuchSFX;
	public AudioSource DeathMusic;
	public AudioSource BisimConversationSource;
	public AudioSource[] InfantryMissSources = new AudioSource[3];
	public AudioSource[] TankBulletSources = new AudioSource[2];
	public AudioSource[] VehicleMissSources = new AudioSource[2];

	void Awake ()
	{
		InfantryMissSFX = InfantryMissSources;
		TankBulletSFX = TankBulletSources;
		VehicleMissSFX = VehicleMissSources;
		InfIndext = 0;
		TankIndext = 0;
		VehIndext = 0;
	}

	public void DamagedSoundPlay ()
	{
		OuchSFX.Play();
	}

	public void PlayDeathMusic ()
	{
		DeathMusic.Play();
	}
}
