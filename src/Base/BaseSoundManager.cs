/*
 * Singleton that owns one AudioSource for music and plays sound effects through an AudioSource on
 * the GameObject passed in, adding one when missing. Update eases the global AudioListener volume
 * toward mutedVolume or masterVolume each frame. Music changes run as coroutines started by name.
 * PlayMusic fades the current track out and the new one in, and StopMusic fades out. Both first
 * stop any running fade by name, so only one chain drives the music source.
 */
using UnityEngine;
using System.Collections;

namespace Base
{
	public abstract class BaseSoundManager<T> : BaseSingleton<T> where T : BaseSoundManager<T>
	{
		[HideInInspector]
		public bool muted;
		[HideInInspector]
		public float effectsVolume = 1f, musicVolume = 0.5f, masterVolume = 1f;
		
		/// <summary>
		/// realVolume is the value written to AudioListener.volume; it starts at 0, so sound ramps
		/// up to masterVolume after startup.
		/// </summary>
		protected float mutedVolume, realVolume;
		
		protected AudioSource musicAudioSource;
		// Set by StopMusic, so the clip it leaves on the source can be played again.
		protected bool musicStopped;
		
		protected override void Awake ()
		{
			base.Awake ();
			musicAudioSource = GetComponent<AudioSource>();
			if(musicAudioSource == null)
			{
				musicAudioSource = gameObject.AddComponent<AudioSource>();
			}
		}
		
		protected virtual void Update()
		{
			if(muted)
			{
				if(realVolume > mutedVolume)
				{
					// Moves one unit per unscaled second, so a timeScale of 0 does not freeze it;
					// going from 1 to a mutedVolume of 0 takes one second.
					realVolume -= Time.unscaledDeltaTime;
					realVolume = Mathf.Clamp(realVolume, mutedVolume, masterVolume);
				}
			}
			else
			{
				if(realVolume < masterVolume)
				{
					realVolume += Time.unscaledDeltaTime;
					realVolume = Mathf.Clamp(realVolume, mutedVolume, masterVolume);
				}
			}
			AudioListener.volume = realVolume;
		}
		
		public virtual void PlayOneShotSound(GameObject g, AudioClip sound, float volume = 1f, float randomPitch = 0)
		{
			if(sound != null)
			{
				AudioSource audioSource = g.GetComponent<AudioSource>();
				if(audioSource == null)
				{
					audioSource = g.AddComponent<AudioSource>();
				}
				audioSource.volume = effectsVolume * volume;
				if(randomPitch != 0)
				{
					// Spreads pitch evenly around 1: with randomPitch 0.2, a Random.value of 0
					// gives 0.9 and 1 gives 1.1. With randomPitch 0, the source keeps its previous
					// pitch.
					audioSource.pitch = 1 + (Random.value * randomPitch - randomPitch / 2);
				}
				// Only the one-shot plays; a clip assigned to the source is left as it is.
				audioSource.PlayOneShot(sound);
			}
		}
		
		public virtual void PlaySound(GameObject g, AudioClip sound, float volume = 1f, bool loop = false, float randomPitch = 0)
		{
			if(sound != null)
			{
				AudioSource audioSource = g.GetComponent<AudioSource>();
				if(audioSource == null)
				{
					audioSource = g.AddComponent<AudioSource>();
				}
				audioSource.volume = effectsVolume * volume;
				if(randomPitch != 0)
				{
					audioSource.pitch = 1 + (Random.value * randomPitch - randomPitch / 2);
				}
				if(audioSource.isPlaying)
				{
					audioSource.Stop();
				}
				audioSource.clip = sound;
				audioSource.loop = loop;
				audioSource.Play();
			}
		}
		
		public virtual void StopSound(GameObject g, AudioClip sound, bool stopAll = false)
		{
			if(sound != null)
			{
				AudioSource audioSource = g.GetComponent<AudioSource>();
				if(audioSource != null)
				{
					if(audioSource.isPlaying)
					{
						// Stops the source only when it is playing the given clip, or any clip
						// when stopAll is set; sound must still be non-null.
						if(audioSource.clip == sound || stopAll)
						{
							audioSource.Stop();
						}
					}
				}
			}
		}
		
		public virtual void PlayMusic(AudioClip music, float volume = 1f, bool loop = true)
		{
			if(music != null)
			{
				// Asking for the clip that is already set does nothing, so a running fade is not
				// restarted, unless StopMusic was called since.
				if(musicAudioSource.clip != music || musicStopped)
				{
					musicStopped = false;
					StopCoroutine("ChangeMusic");
					StopCoroutine("FadeOutMusic");
					StopCoroutine("FadeInMusic");
					// musicVolume is applied here: a volume of 0.8 with musicVolume 0.5 gives a
					// target of 0.4.
					ChangeMusicData changeMusicData = new ChangeMusicData(music, volume * musicVolume, loop);
					// Uses the fade-out-then-in chain only when the source is playing; otherwise
					// it fades the new clip straight in.
					if(musicAudioSource.isPlaying)
						StartCoroutine("ChangeMusic", changeMusicData);
					else
						StartCoroutine("FadeInMusic", changeMusicData);
				}
			}
		}
		
		protected class ChangeMusicData
		{
			public AudioClip clip;
			public float volume = 1f;
			public bool loop = true;
			public ChangeMusicData(AudioClip clip, float volume, bool loop)
			{
				this.clip = clip;
				this.volume = volume;
				this.loop = loop;
			}
		}
		
		protected virtual IEnumerator FadeOutMusic()
		{
			// Steps down by a tenth of the starting volume per 0.1 wait, about ten steps; the loop
			// also ends if playback stops early.
			float delta = musicAudioSource.volume;
			while(musicAudioSource.isPlaying && musicAudioSource.volume > 0)
			{
				musicAudioSource.volume -= delta * 0.1f;
				yield return StartCoroutine(BaseQuick.WaitForRealTime(0.1f));
			}
			musicAudioSource.volume = 0;
			musicAudioSource.Stop();
		}
		
		protected virtual IEnumerator ChangeMusic(ChangeMusicData changeMusicData)
		{
			yield return StartCoroutine("FadeOutMusic");
			yield return StartCoroutine("FadeInMusic", changeMusicData);
		}
		
		protected virtual IEnumerator FadeInMusic(ChangeMusicData changeMusicData)
		{
			musicAudioSource.clip = changeMusicData.clip;
			musicAudioSource.loop = changeMusicData.loop;
			musicAudioSource.Play();
			// Playback starts at volume 0 and climbs by a tenth of the target per step; a target
			// of 0 skips the loop.
			musicAudioSource.volume = 0;
			float delta = changeMusicData.volume;
			while(musicAudioSource.isPlaying && musicAudioSource.volume < changeMusicData.volume)
			{
				musicAudioSource.volume += delta * 0.1f;
				yield return StartCoroutine(BaseQuick.WaitForRealTime(0.1f));
			}
			musicAudioSource.volume = changeMusicData.volume;
		}
		
		public virtual void StopMusic()
		{
			musicStopped = true;
			StopCoroutine("ChangeMusic");
			StopCoroutine("FadeOutMusic");
			StopCoroutine("FadeInMusic");
			StartCoroutine("FadeOutMusic");
		}
	}
}
