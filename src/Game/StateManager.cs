using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class StateManager : BaseStateManager<StateManager> 
	{
		// The scores for each player
		[HideInInspector]
		public bool activePlayersSet;
		[HideInInspector]
		public string currentMode;
		[HideInInspector]
		public int maxScore;
		[HideInInspector]
		public int[] scores = new int[LevelConfig.level_playersMax];
		[HideInInspector]
		public bool[] activePlayers = new bool[LevelConfig.level_playersMax];

		// Level management
		[HideInInspector]
		public int level = 1;

		// Start mode
		public void StartMode(string gameMode)
		{
			// Reset the score of the players
			for(int i = 0; i < scores.Length; i++)
				scores[i] = 0;

			// Get max points
			currentMode = gameMode;
			
			// The mode string must match exactly. Any other mode uses the default score limit.
			if(currentMode == "Deathmatch")
				maxScore = LevelConfig.game_deathmatchMaxScore;
			else
				maxScore = LevelConfig.game_defaultMaxScore;

			// Load level
			level = 0;

			LoadNextLevel();
		}

		// Add score
		public void AddScore( int numPlayer, int score )
		{
			// numPlayer is 1-based. Negative scores are allowed as input but the total is floored
			// at 0.
			scores[numPlayer-1] += score;

			if(scores[numPlayer-1] < 0)
				scores[numPlayer-1] = 0;
		}

		// Load games score screen
		public void ShowScoreScreen()
		{
			LoadScene( "Score", true, null, 0f, .5f );
		}

		// Load games main menu
		public void ShowMainMenu()
		{
			// Resume game
			Pause(false);
			
			LoadScene("MainMenu", true, null, 0f, .5f);
		}

		// Loads next level
		public void LoadNextLevel()
		{
			// Reached max score?
			bool finish = false;
			Pause(false);
			for(int i = 0; i < scores.Length; i++)
			{
				if( scores[i] >= maxScore )
				{
					finish = true;
					break;
				}
			}

			if(!finish)
			{
				// Pick next level
				level++;
				// Levels cycle 1, 2, 3, 1. The scene name is the mode, a space and the level, for
				// example "Deathmatch 2".
				if(level > 3)
					level = 1;

				// Load it
				LoadScene( currentMode + " " + level, true, null, 0f, .5f );
			}
			else
				ShowMainMenu();
		}

		public void SetActivePlayers(List<LevelPlayer> players)
		{
			for(int i = 0; i < activePlayers.Length; i++)
			{
				// players must hold at least as many entries as activePlayers (4), in player
				// order.
				activePlayers[i] = players[i].playing;
			}
			activePlayersSet = true;
		}

		public void ResetActivePlayers()
		{
			activePlayersSet = false;
		}

	}	
}	
