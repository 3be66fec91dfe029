using UnityEngine;

public class SoundManager : MonoBehaviour {

	//instance:
	private static SoundManager mInstance = null;
	/// <summary>
	/// Finds the SoundManager in the scene, or creates an empty one as a last resort, as
	/// PopupManager.instance does.
	/// </summary>
	public static SoundManager instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

				if (mInstance == null)
				{
					mInstance = new GameObject("SoundManager").AddComponent<SoundManager>();
				}
			}

			return mInstance;
		}
	}

	void Awake () {
		if (mInstance == null) {
			mInstance = this;
			DontDestroyOnLoad(mInstance);
		}
	}

	public AudioSource musicSource;
	public AudioSource soundSource;

	/// <summary>
	/// Plays a clip from Resources once. Nothing plays while "soundEnabled" is 0.
	/// </summary>
	public void playSound(string path) {
		if (PlayerPrefs.GetInt("soundEnabled", 1) == 1) {
			soundSource.PlayOneShot(Resources.Load<AudioClip>(path));
		}
	}

	public void setMusicVolume(float volume) {
		musicSource.volume = volume;
	}

	public void setSoundVolume(float volume) {
		soundSource.volume = volume;
	}
}
