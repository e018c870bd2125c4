/*
 * Holds per-scene level state behind a static instance set in Awake: the player list, the black
 * panel whose transition Flag and Hill start when a round ends, and the camera that
 * LevelCameraLogic registers.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

namespace Game
{
	public class LevelLogic : BaseSceneLogic 
	{
		public static LevelLogic instance = null;

		public List<LevelPlayer> players = new List<LevelPlayer>();

		public GameObject team1Indicator;
		public GameObject team2Indicator;

		public GameObject blackPanel;

		public Sprite LevelTile;

		[HideInInspector]
		public LevelCameraLogic camLogic;

		protected override void Awake()
		{
			instance = this;
			blackPanel.SetActive(true);
		}

		void Start()
		{
			SoundManager.instance.PlayLevelMusic ();
		}
	}
}
