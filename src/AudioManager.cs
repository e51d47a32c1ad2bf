/*
 * Provides one sound player that survives scene loads. Its play methods with bodies first check a
 * SoundManager switch (IsSoundEnabled for music, IsSoundSFXEnabled for effects), then send a clip
 * from the public fields to an AudioSource. Gameplay music, menu music and one looping
 * variable-length clip each occupy a single slot. The old object in a slot is stopped and
 * destroyed before a replacement is built. Short effects share three lazily built sources that
 * differ in whether a new clip cuts off the last one and in the volume they leave set. Two
 * coroutines fade the gameplay music up or the third effects source down over three seconds.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioClip m_gamePlayBGAudioClip;

	public AudioClip m_gamePlayBGAudioClip1;

	public AudioClip m_gamePlayBGAudioClip2;

	public AudioClip m_gamePlayBGAudioClip3;

	public AudioClip m_gamePlayBGAudioClip4;

	public AudioClip m_gamePlayBGAudioClip5;

	public AudioClip m_button1AudioClip;

	public AudioClip m_button2AudioClip;

	public AudioClip m_playButtonAudioClip;

	public AudioClip m_levelCompletedAudioClip;

	public AudioClip m_levelFailedAudioClip;

	public AudioClip m_applauseScreamAudioClip;

	public AudioClip m_chargeDownAudioClip;

	public AudioClip m_shoutAudioClip;

	public AudioClip m_whipAudioClip;

	public AudioClip m_bipAudioClip;

	public AudioClip m_powerUpAudioClip;

	public AudioClip m_starAudioClip;

	public AudioClip m_rocketPowerUpAudioClip;

	public AudioClip m_rocketZoomAudioClip;

	public AudioClip m_rocketComingDownAudioClip;

	public AudioClip m_vanishingAudioClip;

	public AudioClip m_dialogAudioClip;

	public AudioClip m_carCrashAudioClip;

	public AudioClip m_heyAudioClip;

	public AudioClip m_runningFootStepsAudioClip;

	public AudioClip m_uhohAudioClip;

	public AudioClip m_newCyclePartUnLocked;

	public AudioClip m_newCyclePartHooked;

	public AudioClip m_steppedAudioClip;

	public AudioClip m_fellDownAudioClip;

	public AudioClip m_jumpAudioClip;

	public AudioClip m_targetAudioClip;

	public AudioClip m_springAudioClip;

	public AudioClip m_maleScreamShortAudioClip;

	public AudioClip m_gameOverAudioClip;

	public AudioClip m_timerBellAudioClip;

	public AudioClip m_magicHissAudioClip;

	public AudioClip m_elevatorStartStopAudioClip;

	public AudioClip m_hoverBoardLandedAudioClip;

	private GameObject m_gamePlayBackGroundAudioGO;

	private GameObject m_menuBackGroundAudioGO;

	private GameObject m_sFXAudioGO;

	private GameObject m_sFXAudioGO2;

	private GameObject m_sFXAudioGO3;

	private GameObject m_variableLengthAudioGO;

	private Transform mainCameraTrans;

	/// <summary>
	/// Set by the first Awake and read by other code to reach the manager.
	/// </summary>
	public static AudioManager Instance;

	private void Awake()
	{
		// Unity's bool conversion treats a destroyed instance like null, so a later AudioManager
		// can take over after the first is gone. Any duplicate destroys its whole GameObject,
		// including other components placed on it.
		if (!AudioManager.Instance)
		{
			this.gameObject.name = "AudioManager";
			Object.DontDestroyOnLoad(this.gameObject);
			AudioManager.Instance = this;
			this.UpdateCameraTrans();
		}
		else
		{
			Object.Destroy(this.gameObject);
		}
	}

	public void UpdateCameraTrans()
	{
	}

	/// <summary>
	/// Assigning the clip and calling Play restarts this one source, so a second effect sent here
	/// cuts off the first; pitch stays as set until the next call.
	/// </summary>
	private void PlaySFXAudioClip(AudioClip sfxAudio, float pitch = 1f)
	{
		// The lookup by name reuses an object with this name that is already in the scene. A
		// created object is not marked DontDestroyOnLoad, so a scene change destroys it; the field
		// then compares equal to null, and the next call finds or builds a new one.
		if (this.m_sFXAudioGO == null)
		{
			this.m_sFXAudioGO = GameObject.Find("SSSFXAudioSourceGO");
			if (this.m_sFXAudioGO == null)
			{
				this.m_sFXAudioGO = new GameObject("SSSFXAudioSourceGO");
				this.m_sFXAudioGO.AddComponent<AudioSource>();
			}
		}
		// The source moves to the camera on each play. With mainCameraTrans null this reads
		// Camera.main, which needs a camera tagged MainCamera to exist.
		this.m_sFXAudioGO.transform.position = ((this.mainCameraTrans != null) ? this.mainCameraTrans.position : Camera.main.transform.position);
		this.m_sFXAudioGO.GetComponent<AudioSource>().clip = sfxAudio;
		this.m_sFXAudioGO.GetComponent<AudioSource>().loop = false;
		this.m_sFXAudioGO.GetComponent<AudioSource>().pitch = pitch;
		this.m_sFXAudioGO.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// PlayOneShot mixes each clip on top of any still playing, so rapid effects routed here
	/// overlap instead of cutting each other off.
	/// </summary>
	private void PlaySFX2AudioClip(AudioClip sfxAudio)
	{
		if (this.m_sFXAudioGO2 == null)
		{
			this.m_sFXAudioGO2 = GameObject.Find("SSSFXAudioSourceGO2");
			if (this.m_sFXAudioGO2 == null)
			{
				this.m_sFXAudioGO2 = new GameObject("SSSFXAudioSourceGO2");
				this.m_sFXAudioGO2.AddComponent<AudioSource>();
			}
		}
		this.m_sFXAudioGO2.transform.position = ((this.mainCameraTrans != null) ? this.mainCameraTrans.position : Camera.main.transform.position);
		this.m_sFXAudioGO2.GetComponent<AudioSource>().PlayOneShot(sfxAudio);
	}

	/// <summary>
	/// Shares the one-shot mixing of the second source, but on a separate object with its own
	/// volume.
	/// </summary>
	private void PlaySFX3AudioClip(AudioClip sfxAudio)
	{
		if (this.m_sFXAudioGO3 == null)
		{
			this.m_sFXAudioGO3 = GameObject.Find("SSSFXAudioSourceGO3");
			if (this.m_sFXAudioGO3 == null)
			{
				this.m_sFXAudioGO3 = new GameObject("SSSFXAudioSourceGO3");
				this.m_sFXAudioGO3.AddComponent<AudioSource>();
			}
		}
		this.m_sFXAudioGO3.transform.position = ((this.mainCameraTrans != null) ? this.mainCameraTrans.position : Camera.main.transform.position);
		this.m_sFXAudioGO3.GetComponent<AudioSource>().PlayOneShot(sfxAudio);
		// Volume belongs to the whole source, so this also sets the level of clips still playing
		// on it. It undoes a fade from DecreaseLevelPhasingVolume2 or the 0.8 left by the
		// happy-ending variant.
		this.m_sFXAudioGO3.GetComponent<AudioSource>().volume = 1f;
	}

	/// <summary>
	/// Same source as PlaySFX3AudioClip, but it leaves the volume at 0.8 until the next
	/// PlaySFX3AudioClip call.
	/// </summary>
	private void PlaySFX3AudioClipHappyEnding(AudioClip sfxAudio)
	{
		if (this.m_sFXAudioGO3 == null)
		{
			this.m_sFXAudioGO3 = GameObject.Find("SSSFXAudioSourceGO3");
			if (this.m_sFXAudioGO3 == null)
			{
				this.m_sFXAudioGO3 = new GameObject("SSSFXAudioSourceGO3");
				this.m_sFXAudioGO3.AddComponent<AudioSource>();
			}
		}
		this.m_sFXAudioGO3.transform.position = ((this.mainCameraTrans != null) ? this.mainCameraTrans.position : Camera.main.transform.position);
		this.m_sFXAudioGO3.GetComponent<AudioSource>().PlayOneShot(sfxAudio);
		this.m_sFXAudioGO3.GetComponent<AudioSource>().volume = 0.8f;
	}

	/// <summary>
	/// Replacing the previous menu loop keeps at most one menu music object in this field.
	/// </summary>
	private void PlayMenuBackgroundAudio(AudioClip menubackgroundAudioClip)
	{
		this.StopMenuBackGroundSound();
		this.m_menuBackGroundAudioGO = new GameObject("MenuBGAudioSourceGO");
		this.m_menuBackGroundAudioGO.AddComponent<AudioSource>();
		this.m_menuBackGroundAudioGO.transform.position = ((this.mainCameraTrans != null) ? this.mainCameraTrans.position : Camera.main.transform.position);
		// Parenting to the camera keeps the music with it as it moves. The music is destroyed
		// along with that camera's object.
		this.m_menuBackGroundAudioGO.transform.parent = ((this.mainCameraTrans != null) ? this.mainCameraTrans : Camera.main.transform);
		this.m_menuBackGroundAudioGO.GetComponent<AudioSource>().clip = menubackgroundAudioClip;
		this.m_menuBackGroundAudioGO.GetComponent<AudioSource>().loop = true;
		this.m_menuBackGroundAudioGO.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so Stop silences the music at once.
	/// Clearing the field unconditionally lets a replacement be built in the same call.
	/// </summary>
	public void StopMenuBackGroundSound()
	{
		if (this.m_menuBackGroundAudioGO != null)
		{
			this.m_menuBackGroundAudioGO.GetComponent<AudioSource>().Stop();
			Object.Destroy(this.m_menuBackGroundAudioGO);
		}
		this.m_menuBackGroundAudioGO = null;
	}

	private void PlayBackgroundAudio(AudioClip backgroundAudioClip, float volume)
	{
		this.StopGamePlayBackGroundSound();
		this.m_gamePlayBackGroundAudioGO = new GameObject("BGAudioSourceGO");
		this.m_gamePlayBackGroundAudioGO.AddComponent<AudioSource>();
		// Parenting and then zeroing the local position puts the music exactly on the camera.
		this.m_gamePlayBackGroundAudioGO.transform.parent = ((this.mainCameraTrans != null) ? this.mainCameraTrans : Camera.main.transform);
		this.m_gamePlayBackGroundAudioGO.transform.localPosition = Vector3.zero;
		AudioSource audioSource = this.m_gamePlayBackGroundAudioGO.GetComponent<AudioSource>();
		audioSource.clip = backgroundAudioClip;
		audioSource.loop = true;
		audioSource.Play();
		// The caller picks the level: 0.8 for the first three gameplay clips and 1 for clips 3 to
		// 5.
		audioSource.volume = volume;
	}

	public void StopGamePlayBackGroundSound()
	{
		if (this.m_gamePlayBackGroundAudioGO != null)
		{
			this.m_gamePlayBackGroundAudioGO.GetComponent<AudioSource>().Stop();
			Object.Destroy(this.m_gamePlayBackGroundAudioGO);
		}
		this.m_gamePlayBackGroundAudioGO = null;
	}

	/// <summary>
	/// Replaces whatever loop holds the variable-length slot. The object sits at the world origin,
	/// not at the camera, and loops until one of the three stop methods below destroys it.
	/// </summary>
	private void PlayVariableLengthAudioClip(AudioClip variableLengthAudioClip, float pitch = 1f)
	{
		this.StopStepAudioClip();
		this.m_variableLengthAudioGO = new GameObject("StepsAudioSourceGO");
		this.m_variableLengthAudioGO.transform.position = Vector3.zero;
		this.m_variableLengthAudioGO.AddComponent<AudioSource>();
		this.m_variableLengthAudioGO.GetComponent<AudioSource>().clip = variableLengthAudioClip;
		this.m_variableLengthAudioGO.GetComponent<AudioSource>().loop = true;
		this.m_variableLengthAudioGO.GetComponent<AudioSource>().pitch = pitch;
		if (!this.m_variableLengthAudioGO.GetComponent<AudioSource>().isPlaying)
		{
			this.m_variableLengthAudioGO.GetComponent<AudioSource>().Play();
		}
	}

	public void StopStepAudioClip()
	{
		if (this.m_variableLengthAudioGO != null)
		{
			this.m_variableLengthAudioGO.GetComponent<AudioSource>().Stop();
			Object.Destroy(this.m_variableLengthAudioGO);
		}
		this.m_variableLengthAudioGO = null;
	}

	/// <summary>
	/// Ends the shared loop, whichever clip it holds, then schedules PlayElevatorStartStopAudioClip
	/// 0.05 s later through Invoke. The call is by method name, so renaming that method breaks the
	/// sound without a compile error.
	/// </summary>
	public void StopElevatorAudioClip()
	{
		if (this.m_variableLengthAudioGO != null)
		{
			this.m_variableLengthAudioGO.GetComponent<AudioSource>().Stop();
			UnityEngine.Object.Destroy(this.m_variableLengthAudioGO);
		}
		this.m_variableLengthAudioGO = null;
		base.Invoke("PlayElevatorStartStopAudioClip", 0.05f);
	}

	/// <summary>
	/// Works like the elevator stop, but the delayed sound is PlayHoverBoardLandedAudioClip.
	/// Because the slot is shared, this also ends a step or elevator loop.
	/// </summary>
	public void StopHoverBoardFlyAudioClip()
	{
		if (this.m_variableLengthAudioGO != null)
		{
			this.m_variableLengthAudioGO.GetComponent<AudioSource>().Stop();
			Object.Destroy(this.m_variableLengthAudioGO);
		}
		this.m_variableLengthAudioGO = null;
		base.Invoke("PlayHoverBoardLandedAudioClip", 0.05f);
	}

	public void PlayMenuBackGroundAudioClip()
	{
	}

	public void PlayMenuBackGroundAudioClip1()
	{
	}

	/// <summary>
	/// Music is gated only when it starts; turning sound off later leaves a playing loop running
	/// until StopGamePlayBackGroundSound is called.
	/// </summary>
	public void PlayGameBackGroundAudioClip()
	{
		if (SoundManager.IsSoundEnabled())
		{
			this.PlayBackgroundAudio(this.m_gamePlayBGAudioClip, 0.8f);
		}
	}

	public void PlayGameBackGroundAudioClip1()
	{
		if (SoundManager.IsSoundEnabled())
		{
			this.PlayBackgroundAudio(this.m_gamePlayBGAudioClip1, 0.8f);
		}
	}

	public void PlayGameBackGroundAudioClip2()
	{
		if (SoundManager.IsSoundEnabled())
		{
			this.PlayBackgroundAudio(this.m_gamePlayBGAudioClip2, 0.8f);
		}
	}

	public void PlayGameBackGroundAudioClip3()
	{
		if (SoundManager.IsSoundEnabled())
		{
			this.PlayBackgroundAudio(this.m_gamePlayBGAudioClip3, 1f);
		}
	}

	public void PlayGameBackGroundAudioClip4()
	{
		if (SoundManager.IsSoundEnabled())
		{
			this.PlayBackgroundAudio(this.m_gamePlayBGAudioClip4, 1f);
		}
	}

	public void PlayGameBackGroundAudioClip5()
	{
		if (SoundManager.IsSoundEnabled())
		{
			this.PlayBackgroundAudio(this.m_gamePlayBGAudioClip5, 1f);
		}
	}

	/// <summary>
	/// Effects use the separate effects switch and are skipped entirely when it is off.
	/// </summary>
	public void PlayButton1AudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_button1AudioClip);
		}
	}
	
	public void PlayButton2AudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_button2AudioClip);
		}
	}

	public void PlayLevelCompletedAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_levelCompletedAudioClip);
		}
	}

	public void PlayLevelFailedAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_levelFailedAudioClip);
		}
	}

	public void PlayApplauseScreamAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			// PlayClipAtPoint makes its own temporary source at the camera, which removes itself
			// after the clip. The applause therefore overlaps everything and ignores volume
			// changes on the third source.
			AudioSource.PlayClipAtPoint(this.m_applauseScreamAudioClip, (this.mainCameraTrans != null) ? this.mainCameraTrans.position : Camera.main.transform.position);
		}
	}

	public void PlayChargeDownAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_chargeDownAudioClip);
		}
	}

	public void PlayShoutAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_shoutAudioClip);
		}
	}

	public void PlayWhipAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_whipAudioClip);
		}
	}

	public void PlayBipAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_bipAudioClip);
		}
	}

	public void PlayPowerUpAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_powerUpAudioClip);
		}
	}

	public void PlayRocketPowerUpAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_rocketPowerUpAudioClip);
		}
	}

	public void PlayRocketZoomAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_rocketZoomAudioClip);
		}
	}

	public void PlayRocketComingDownAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_rocketComingDownAudioClip);
		}
	}

	public void PlayStarAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_starAudioClip);
		}
	}

	public void PlayVanishingAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_vanishingAudioClip);
		}
	}

	public void PlayDialogAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_dialogAudioClip);
		}
	}

	public void PlayCarCrashAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_carCrashAudioClip);
		}
	}

	public void PlayHeyAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_heyAudioClip);
		}
	}

	public void PlayRunningFootStepsAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_runningFootStepsAudioClip);
		}
	}

	public void PlayMaleUhOhAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_uhohAudioClip);
		}
	}

	public void PlayNewCyclePartUnlockedAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_newCyclePartUnLocked);
		}
	}

	public void PlayNewCyclePartHookedAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_newCyclePartHooked);
		}
	}

	public void PlaySteppedAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_steppedAudioClip);
		}
	}

	public void PlayFellDownAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_fellDownAudioClip);
		}
	}

	public void PlayJumpAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_jumpAudioClip);
		}
	}

	public void PlayTargetAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_targetAudioClip);
		}
	}

	public void PlaySpringAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_springAudioClip);
		}
	}

	public void PlayMaleScreamShortAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_maleScreamShortAudioClip);
		}
	}

	public void PlayGameOverShortAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_gameOverAudioClip);
		}
	}

	public void PlayTimerBellAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_timerBellAudioClip);
		}
	}

	public void PlayMagicHissAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX3AudioClip(this.m_magicHissAudioClip);
		}
	}

	public void PlayElevatorStartStopAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_elevatorStartStopAudioClip);
		}
	}

	public void PlayHoverBoardLandedAudioClip()
	{
		if (SoundManager.IsSoundSFXEnabled())
		{
			this.PlaySFX2AudioClip(this.m_hoverBoardLandedAudioClip);
		}
	}

	public void IncreaseBackgroundMusicVolume()
	{
		if (SoundManager.IsSoundEnabled())
		{
			// Started by name, so StopCoroutine with the same string can end it. Calling this
			// again during a fade starts a second coroutine, and both write the volume each frame.
			base.StartCoroutine("IncreaseBackgroundMusicVolume2");
		}
	}

	private System.Collections.IEnumerator IncreaseBackgroundMusicVolume2()
	{
		float startTime = Time.time;
		float t = 0f;
		// With no gameplay music object, the coroutine ends at once.
		if (this.m_gamePlayBackGroundAudioGO)
		{
			AudioSource audioS = this.m_gamePlayBackGroundAudioGO.GetComponent<AudioSource>();
			float startVolume = audioS.volume;
			while (t < 1f)
			{
				yield return null;
				// t is elapsed seconds divided by 3, and Lerp clamps it, so the last pass sets
				// exactly 0.8. For example, starting at 0.2, after 1.5 s t = 0.5 and volume = 0.5.
				// Music started at volume 1 is brought down to 0.8.
				t = (Time.time - startTime) / 3f;
				audioS.volume = Mathf.Lerp(startVolume, 0.8f, t);
			}
		}
		yield break;
	}

	public void DecreaseLevelPhasingVolume()
	{
		// Unlike the music fade, this is not gated on any sound setting.
		base.StartCoroutine("DecreaseLevelPhasingVolume2");
	}

	public System.Collections.IEnumerator DecreaseLevelPhasingVolume2()
	{
		float startTime = Time.time;
		float t = 0f;
		// With no third effects source (none of its play methods ran since the scene loaded) there
		// is nothing to fade, and the coroutine ends at once.
		if (!this.m_sFXAudioGO3)
		{
			yield break;
		}
		AudioSource audioS = this.m_sFXAudioGO3.GetComponent<AudioSource>();
		float startVolume = audioS.volume;
		while (t < 1f)
		{
			yield return null;
			t = (Time.time - startTime) / 3f;
			// Fades the third effects source to silence over 3 s. For example, from 1, at 0.75 s t
			// = 0.25 and volume = 0.75.
			audioS.volume = Mathf.Lerp(startVolume, 0f, t);
		}
		yield break;
	}
}
