using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class SoundManager : BaseSoundManager<SoundManager> 
	{
		public AudioClip menuMusic;
		public AudioClip scoreMusic;
		public List<AudioClip> levelMusic;

		private int nextSong;

		void Start()
		{
			// Mix the level music
			if(levelMusic != null)
			{
				musicVolume = .4f;

				// Swaps a random song into the first slot so each session opens with a different
				// track. This needs at least one clip.
				AudioClip temp = levelMusic[0];
				int randomNum = Random.Range(0,levelMusic.Count);

				levelMusic[0] = levelMusic[randomNum];
				levelMusic[randomNum] = temp;
			}
		}

		protected override void Update()
		{
			base.Update ();

			// Check for the next song to play, once per song: while the old clip fades out, it is no
			// longer the song before nextSong
			if( levelMusic != null && musicAudioSource.isPlaying && !musicAudioSource.loop && musicAudioSource.time > musicAudioSource.clip.length - 3
				&& musicAudioSource.clip == levelMusic[(nextSong + levelMusic.Count - 1) % levelMusic.Count])
			{
				PlayLevelMusic();
			}
		}

		// Plays menu music
		public void PlayMenuMusic()
		{
			if(menuMusic != null)
				PlayMusic(menuMusic, 1f, true);
		}

		// Plays score music
		public void PlayScoreMusic()
		{
			if(scoreMusic != null)
				PlayMusic(scoreMusic, 1f, true);
		}

		// Plays level music
		public void PlayLevelMusic()
		{
			if(levelMusic != null)
			{
				// nextSong wraps to 0 after the last clip, so the level songs cycle in list order.
				PlayMusic(levelMusic[nextSong], 1f, false);
				
				// Play next song
				nextSong++;
				if(nextSong >= levelMusic.Count)
				{
					nextSong = 0;
				}
			}
		}
	}	
}	
