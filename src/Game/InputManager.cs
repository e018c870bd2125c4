/*
 * Ties the shared base input manager to a game-level singleton type.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class InputManager : BaseInputManager<InputManager> {

	}	
}	
