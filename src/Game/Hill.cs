/*
 * Runs a king-of-the-hill zone. Trigger enter and exit keep a list of players inside, and dead
 * ones are pruned each frame. While exactly one remains, only that player's own remaining time
 * drains and shows on the label. Times are kept per player for the whole round, so contested or
 * empty time pauses them rather than resetting them. The first player to reach zero gets a point
 * by player number, and the level ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class Hill : BaseMonoBehaviour2D
	{
		public TextMesh timeLeftLabel;

		/// <summary>
		/// Holds one entry per player listed in LevelLogic at Start; a player missing from that
		/// list would throw on lookup.
		/// </summary>
		Dictionary<LevelPlayer,float> playerTimes = new Dictionary<LevelPlayer,float>(); 
		List<LevelPlayer> playersInHill = new List<LevelPlayer>();

		public bool playing;

		void Start()
		{
			playing = true;
			foreach (LevelPlayer p in LevelLogic.instance.players) {
				playerTimes.Add (p, LevelConfig.hill_timeRequired); 
			}
			timeLeftLabel.gameObject.SetActive (false);
		}

		void Update()
		{
			if (playing) {

				//check if any of the players is dead
				for (int i = 0; i < playersInHill.Count; i++) {
					var player = playersInHill [i];
					if (player.dead) {
						playersInHill.Remove (player);
						// Stepping back after Remove keeps the loop from skipping the element that
						// shifted into slot i.
						i--;
					}
				}

				if (playersInHill.Count == 1) {
					playerTimes [playersInHill [0]] -= Time.deltaTime;
					if (playerTimes [playersInHill [0]] <= 0) {
						EndLevel ();
					} else {
						// E.g. 14.3 seconds left shows 15.
						timeLeftLabel.text = Mathf.Ceil (playerTimes [playersInHill [0]]).ToString ();
						if (!timeLeftLabel.gameObject.activeSelf) {
							timeLeftLabel.gameObject.SetActive (true);
						}
					}
				}else{
					timeLeftLabel.gameObject.SetActive(false);
				}
			}
		}

		void EndLevel()
		{
			playing = false;
			var winnerPlayer = playersInHill [0].GetComponent <LevelPlayer> ();
			StateManager.instance.SetActivePlayers (LevelLogic.instance.players);
			StateManager.instance.AddScore (winnerPlayer.playerNum, 1);
			StateManager.instance.ShowScoreScreen ();
			LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D> ().StartTransitionIn ();
			LevelLogic.instance.blackPanel.GetComponent<BaseTransition2D> ().transitionOutAvailable = false;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.tag == "Player") {
				playersInHill.Add (other.gameObject.GetComponent<LevelPlayer> ());
			}
		}

		void OnTriggerExit2D(Collider2D other)
		{
			if (other.gameObject.tag == "Player") {
				playersInHill.Remove (other.gameObject.GetComponent<LevelPlayer> ());
				if (playersInHill.Count == 0) {
					timeLeftLabel.gameObject.SetActive(false);
				}
			}
		}
	}
}
