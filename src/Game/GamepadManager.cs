/*
 * Defines a named set of InControl actions with three binding presets, and a singleton that
 * assigns such sets to player slots. With one player, the single slot gets a preset when devices
 * are reset. With more players, shared gamepad and keyboard sets are polled each frame for a join
 * press, and the active device is put into the first usable slot. Detaching a device clears its
 * slot, and callers read a slot by its 1-based player number.
 */
using UnityEngine;
using InControl;
using Base;

namespace Game
{
	/// <summary>
	/// Records which preset built a set; AddDevice compares it to tell keyboard slots from gamepad
	/// slots.
	/// </summary>
	public enum InputActionsType
	{
		gamepad, keyboard, gamepadKeyboard
	}

	public class InputActions : PlayerActionSet
	{
		public InputActionsType type;

		public PlayerAction Action1;
		public PlayerAction Action2;
		public PlayerAction Action3;
		public PlayerAction Action4;

		public PlayerAction ActionRB;
		public PlayerAction ActionRT;
		public PlayerAction ActionLB;
		public PlayerAction ActionLT;

		public PlayerAction MoveLeft;
		public PlayerAction MoveRight;
		public PlayerAction MoveUp;
		public PlayerAction MoveDown;
		/// <summary>
		/// Combined from the four Move actions, with down and up passed as the negative and
		/// positive vertical directions.
		/// </summary>
		public PlayerTwoAxisAction Move;

		public PlayerAction AimLeft;
		public PlayerAction AimRight;
		public PlayerAction AimUp;
		public PlayerAction AimDown;
		public PlayerTwoAxisAction Aim;

		public PlayerAction Start;
		public PlayerAction Select;

		/// <summary>
		/// Creates every action with no default bindings; the static factories below add the
		/// bindings for each preset.
		/// </summary>
		public InputActions ()
		{
			Action1 = CreatePlayerAction( "Action1" );
			Action2 = CreatePlayerAction( "Action2" );
			Action3 = CreatePlayerAction( "Action3" );
			Action4 = CreatePlayerAction( "Action4" );

			ActionRB = CreatePlayerAction( "ActionRB" );
			ActionRT = CreatePlayerAction( "ActionRT" );
			ActionLB = CreatePlayerAction( "ActionLB" );
			ActionLT = CreatePlayerAction( "ActionLT" );

			MoveLeft = CreatePlayerAction( "MoveLeft" );
			MoveRight = CreatePlayerAction( "MoveRight" );
			MoveUp = CreatePlayerAction( "MoveUp" );
			MoveDown = CreatePlayerAction( "MoveDown" );
			Move = CreateTwoAxisPlayerAction( MoveLeft, MoveRight, MoveDown, MoveUp );

			AimLeft = CreatePlayerAction( "AimLeft" );
			AimRight = CreatePlayerAction( "AimRight" );
			AimUp = CreatePlayerAction( "AimUp" );
			AimDown = CreatePlayerAction( "AimDown" );
			Aim = CreateTwoAxisPlayerAction( AimLeft, AimRight, AimDown, AimUp );

			Start = CreatePlayerAction( "Start" );
			Select = CreatePlayerAction( "Select" );
		}

		/// <summary>
		/// Movement answers to both the arrow keys and WASD, and aiming follows mouse motion on
		/// each axis.
		/// </summary>
		public static InputActions CreateKeyboard()
		{
			InputActions actions = new InputActions();
			actions.type = InputActionsType.keyboard;
			
			actions.Action1.AddDefaultBinding ( Key.Space );
			actions.Action2.AddDefaultBinding ( Mouse.LeftButton );
			actions.Action3.AddDefaultBinding ( Mouse.RightButton );
			actions.Action4.AddDefaultBinding ( Mouse.MiddleButton );

			actions.ActionRB.AddDefaultBinding ( Key.E );
			actions.ActionRT.AddDefaultBinding ( Key.X );
			actions.ActionLB.AddDefaultBinding ( Key.Q );
			actions.ActionLT.AddDefaultBinding ( Key.Z );

			actions.MoveUp.AddDefaultBinding ( Key.UpArrow );
			actions.MoveDown.AddDefaultBinding ( Key.DownArrow );
			actions.MoveLeft.AddDefaultBinding ( Key.LeftArrow );
			actions.MoveRight.AddDefaultBinding ( Key.RightArrow );

			actions.MoveUp.AddDefaultBinding ( Key.W );
			actions.MoveDown.AddDefaultBinding ( Key.S );
			actions.MoveLeft.AddDefaultBinding ( Key.A );
			actions.MoveRight.AddDefaultBinding ( Key.D );

			actions.AimUp.AddDefaultBinding ( Mouse.PositiveY );
			actions.AimDown.AddDefaultBinding ( Mouse.NegativeY );
			actions.AimLeft.AddDefaultBinding ( Mouse.NegativeX );
			actions.AimRight.AddDefaultBinding ( Mouse.PositiveX );

			actions.Start.AddDefaultBinding ( Key.Escape );
			actions.Select.AddDefaultBinding ( Key.Return );
			
			return actions;
		}
		
		/// <summary>
		/// Movement answers to both the left stick and the D-pad, and aiming follows the right
		/// stick.
		/// </summary>
		public static InputActions CreateGamePad()
		{
			InputActions actions = new InputActions();
			actions.type = InputActionsType.gamepad;
			
			actions.Action1.AddDefaultBinding ( InputControlType.Action1 );
			actions.Action2.AddDefaultBinding ( InputControlType.Action2 );
			actions.Action3.AddDefaultBinding ( InputControlType.Action3 );
			actions.Action4.AddDefaultBinding ( InputControlType.Action4 );

			actions.ActionRB.AddDefaultBinding ( InputControlType.RightBumper );
			actions.ActionRT.AddDefaultBinding ( InputControlType.RightTrigger );
			actions.ActionLB.AddDefaultBinding ( InputControlType.LeftBumper );
			actions.ActionLT.AddDefaultBinding ( InputControlType.LeftTrigger );

			actions.MoveUp.AddDefaultBinding ( InputControlType.LeftStickUp );
			actions.MoveDown.AddDefaultBinding ( InputControlType.LeftStickDown );
			actions.MoveLeft.AddDefaultBinding ( InputControlType.LeftStickLeft );
			actions.MoveRight.AddDefaultBinding ( InputControlType.LeftStickRight );
			
			actions.MoveUp.AddDefaultBinding ( InputControlType.DPadUp );
			actions.MoveDown.AddDefaultBinding ( InputControlType.DPadDown );
			actions.MoveLeft.AddDefaultBinding ( InputControlType.DPadLeft );
			actions.MoveRight.AddDefaultBinding ( InputControlType.DPadRight );

			actions.AimUp.AddDefaultBinding ( InputControlType.RightStickUp );
			actions.AimDown.AddDefaultBinding ( InputControlType.RightStickDown );
			actions.AimLeft.AddDefaultBinding ( InputControlType.RightStickLeft );
			actions.AimRight.AddDefaultBinding ( InputControlType.RightStickRight );

			actions.Start.AddDefaultBinding ( InputControlType.Start );
			actions.Select.AddDefaultBinding ( InputControlType.Back );
			
			return actions;
		}

		/// <summary>
		/// Holds the gamepad and keyboard bindings together; ResetDevices uses it only for a
		/// single-player slot when both kinds of input are allowed.
		/// </summary>
		public static InputActions CreateGamePadAndKeyboard()
		{
			InputActions actions = new InputActions();
			actions.type = InputActionsType.gamepadKeyboard;

			actions.Action1.AddDefaultBinding ( InputControlType.Action1 );
			actions.Action2.AddDefaultBinding ( InputControlType.Action2 );
			actions.Action3.AddDefaultBinding ( InputControlType.Action3 );
			actions.Action4.AddDefaultBinding ( InputControlType.Action4 );

			actions.ActionRB.AddDefaultBinding ( InputControlType.RightBumper );
			actions.ActionRT.AddDefaultBinding ( InputControlType.RightTrigger );
			actions.ActionLB.AddDefaultBinding ( InputControlType.LeftBumper );
			actions.ActionLT.AddDefaultBinding ( InputControlType.LeftTrigger );

			actions.MoveUp.AddDefaultBinding ( InputControlType.LeftStickUp );
			actions.MoveDown.AddDefaultBinding ( InputControlType.LeftStickDown );
			actions.MoveLeft.AddDefaultBinding ( InputControlType.LeftStickLeft );
			actions.MoveRight.AddDefaultBinding ( InputControlType.LeftStickRight );
			
			actions.MoveUp.AddDefaultBinding ( InputControlType.DPadUp );
			actions.MoveDown.AddDefaultBinding ( InputControlType.DPadDown );
			actions.MoveLeft.AddDefaultBinding ( InputControlType.DPadLeft );
			actions.MoveRight.AddDefaultBinding ( InputControlType.DPadRight );

			actions.AimUp.AddDefaultBinding ( InputControlType.RightStickUp );
			actions.AimDown.AddDefaultBinding ( InputControlType.RightStickDown );
			actions.AimLeft.AddDefaultBinding ( InputControlType.RightStickLeft );
			actions.AimRight.AddDefaultBinding ( InputControlType.RightStickRight );

			actions.Start.AddDefaultBinding ( InputControlType.Start );
			actions.Select.AddDefaultBinding ( InputControlType.Back );


			actions.Action1.AddDefaultBinding ( Key.Space );
			actions.Action2.AddDefaultBinding ( Mouse.LeftButton );
			actions.Action3.AddDefaultBinding ( Mouse.RightButton );
			actions.Action4.AddDefaultBinding ( Mouse.MiddleButton );
			
			actions.ActionRB.AddDefaultBinding ( Key.E );
			actions.ActionRT.AddDefaultBinding ( Key.X );
			actions.ActionLB.AddDefaultBinding ( Key.Q );
			actions.ActionLT.AddDefaultBinding ( Key.Z );
			
			actions.MoveUp.AddDefaultBinding ( Key.UpArrow );
			actions.MoveDown.AddDefaultBinding ( Key.DownArrow );
			actions.MoveLeft.AddDefaultBinding ( Key.LeftArrow );
			actions.MoveRight.AddDefaultBinding ( Key.RightArrow );
			
			actions.MoveUp.AddDefaultBinding ( Key.W );
			actions.MoveDown.AddDefaultBinding ( Key.S );
			actions.MoveLeft.AddDefaultBinding ( Key.A );
			actions.MoveRight.AddDefaultBinding ( Key.D );
			
			actions.AimUp.AddDefaultBinding ( Mouse.PositiveY );
			actions.AimDown.AddDefaultBinding ( Mouse.NegativeY );
			actions.AimLeft.AddDefaultBinding ( Mouse.NegativeX );
			actions.AimRight.AddDefaultBinding ( Mouse.PositiveX );
			
			actions.Start.AddDefaultBinding ( Key.Escape );
			actions.Select.AddDefaultBinding ( Key.Return );
			
			return actions;
		}
	}

	public class GamepadManager : BaseSingleton<GamepadManager> 
	{
		/// <summary>
		/// Slot i belongs to player number i + 1; a null entry is a free slot.
		/// </summary>
		[HideInInspector]
		private InputActions[] inputs;
		/// <summary>
		/// One shared instance, used both for detecting keyboard join presses and as the action set
		/// stored in the keyboard player's slot.
		/// </summary>
		private InputActions keyboardActions;
		/// <summary>
		/// Used only to detect gamepad join presses; each joining gamepad gets its own new set in
		/// AddDevice.
		/// </summary>
		private InputActions gamepadActions;

		/// <summary>
		/// Sets the number of slots and chooses between the single-player setup and the join flow.
		/// </summary>
		public int maxPlayers = LevelConfig.level_playersMax;
		public bool allowKeyboard = true;
		public bool allowGamepads = true;

		/// <summary>
		/// base.Awake runs first so _instance is settled before the check below.
		/// </summary>
		protected override void Awake ()
		{
			base.Awake();
			
			// Add input component to the manager's game object
			gameObject.AddComponent<InControlManager>();
			
			// Only the instance kept as the singleton subscribes to events, builds the join sets
			// and creates slots.
			if( _instance == this )
			{
				// With one player the join sets stay null and Update never polls them.
				if( maxPlayers > 1 )
				{
					// Event handler when devives are detached by the player
					InControl.InputManager.OnDeviceDetached += OnDeviceDetached;

					if(allowGamepads)
						gamepadActions = InputActions.CreateGamePad();
					if(allowKeyboard)
						keyboardActions = InputActions.CreateKeyboard();
				}

				// Runs after the join sets exist, so slots start from a known empty or preset
				// state.
				ResetDevices();
			}
		}

		/// <summary>
		/// Discards every slot assignment; in multiplayer all slots stay empty until players join,
		/// and with one player the slot stays null if neither input kind is allowed.
		/// </summary>
		public void ResetDevices()
		{
			inputs = new InputActions[maxPlayers];

			if( maxPlayers == 1 )
			{
				if(allowKeyboard && allowGamepads)
					inputs[0] = InputActions.CreateGamePadAndKeyboard();
				else if(allowGamepads)
					inputs[0] = InputActions.CreateGamePad();
				else if(allowKeyboard)
					inputs[0] = InputActions.CreateKeyboard();
			}
		}

		// Check new inputs
		void Update()
		{
			// Gamepads are checked first, and the else branch means at most one join is handled
			// per frame.
			if( maxPlayers > 1 )
			{
				if( allowGamepads && JoinButtonWasPressed( gamepadActions ) )
				{
					// Passes the device most recently used, which is the one that pressed join.
					AddDevice( InControl.InputManager.ActiveDevice, gamepadActions.type );
				}
				else if( allowKeyboard && JoinButtonWasPressed( keyboardActions ) )
				{
					AddDevice( InControl.InputManager.ActiveDevice, keyboardActions.type );
				}
			}
		}

		/// <summary>
		/// Any of the four action buttons pressed this frame, or Move pushed past 0.5, e.g. (0.4,
		/// 0.4) at about 0.57 counts and (0.3, 0.3) at about 0.42 does not.
		/// </summary>
		bool JoinButtonWasPressed( InputActions inputActions )
		{
			// A held Move stick reports a join every frame; the duplicate check in AddDevice keeps
			// it from filling more slots.
			return inputActions.Action1.WasPressed || inputActions.Action2.WasPressed || inputActions.Action3.WasPressed || inputActions.Action4.WasPressed || new Vector2( inputActions.Move.X, inputActions.Move.Y ).magnitude > 0.5f;

		}

		// Add device if not already added
		void AddDevice( InputDevice device, InputActionsType deviceType )
		{
			// Already added?
			bool exists = false;
			// A join is a duplicate if a gamepad with the same Device already holds a slot, or if
			// any slot already holds a keyboard set.
			for(int i = 0; i < inputs.Length; i++)
			{
				if( inputs[i] != null)
				{
					if( ( deviceType == InputActionsType.gamepad && inputs[i].Device == device ) || ( inputs[i].type == InputActionsType.keyboard && deviceType == InputActionsType.keyboard ) )
					{
						exists = true;
					}
				}
			}

			if(!exists)
			{
				for( int i = 0; i < inputs.Length; i++ )
				{
					// The loop stops at the first empty slot, or at the first keyboard slot when a
					// gamepad joins, so a keyboard slot earlier in the array is taken over by the
					// gamepad.
					if( inputs[i] == null || ( inputs[i].type == InputActionsType.keyboard && deviceType == InputActionsType.gamepad ))
					{
						if( deviceType == InputActionsType.keyboard )
						{
							// Stores the shared keyboard instance itself.
							inputs[i] = keyboardActions;
						}
						else if( deviceType == InputActionsType.gamepad )
						{
							inputs[i] = InputActions.CreateGamePad();
							// Binds the new set to the active device so it responds only to that
							// gamepad.
							inputs[i].Device = InControl.InputManager.ActiveDevice;
						}
						// Only one slot is filled per join; if every slot is taken, nothing
						// changes.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Clears every slot whose bound Device is the detached one, so that player can join again.
		/// </summary>
		void OnDeviceDetached( InputDevice inputDevice )
		{
			for( int i = 0; i < inputs.Length; i++ )
			{
				if( inputs[i] != null && inputs[i].Device == inputDevice )
				{
					inputs[i] = null;
				}
			}
		}

		/// <summary>
		/// playerNum is 1-based; 0, negative numbers, numbers past the slot count and empty slots
		/// all return null.
		/// </summary>
		public InputActions GetInputActions( int playerNum )
		{
			if(playerNum >0 && inputs.Length >= playerNum) 
				return inputs[playerNum-1];
			return null;
		}

	}
}
