/*
 * Registers the main camera's LevelCameraLogic on the shared LevelLogic instance.
 */
using UnityEngine;
using Base;

namespace Game 
{
	public class LevelCameraLogic : BaseCamera2D 
	{
		void Start()
		{
			LevelLogic.instance.camLogic = Camera.main.GetComponent<LevelCameraLogic>();
		}
	}

}
