/*
 * Runs the game headlessly from Main. Scenes.Start builds and loads the first scene, and
 * StateManager.StartMode asks for a Deathmatch round. Every input change goes through EngineHost
 * for keys and mouse, or through an InControl InputDevice for the gamepad, and then Step advances
 * the engine by whole frames. The helpers only read state between steps for the printed report.
 * Because of the join sequence at the start, every later keyboard and mouse action drives player
 * 2. The exit code is 0 only when the round reached the Score scene.
 */
using System;
using System.Globalization;
using System.Threading;
using Base;
using Game;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// Starts the game as Unity would, then plays a Deathmatch round with scripted input and runs
	/// the BasicExample scene, printing what the project's objects hold.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Each Step call advances EngineHost by this fixed time, so frame counts below read as
		/// time: 60 frames is one second, and 120 is two.
		/// </summary>
		const float Frame = 1f / 60f;

		static string Scene
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
				EngineHost.Step(Frame);
		}

		static LevelPlayer Player(int n)
		{
			// Players are numbered from 1 but the list is indexed from 0, so Player(2) reads
			// players[1]. Scenes.BuildLevel adds the players in order 1 to 4, which keeps this
			// mapping right.
			return LevelLogic.instance.players[n - 1];
		}

		static string Slot(int n)
		{
			InputActions actions = GamepadManager.instance.GetInputActions(n);
			// A slot with no InputActions is reported as "empty" rather than throwing on
			// actions.type.
			return actions == null ? "empty" : actions.type.ToString();
		}

		static string Describe(LevelPlayer p)
		{
			return "player " + p.playerNum + (p.dead ? " dead" : " at " + p.GetCenter()) + ", energy " + p.energy.ToString("F1") + ", lives " + p.lives;
		}

		public static int Main()
		{
			// Numbers printed with ToString("F1") and string concatenation follow the current
			// culture; fixing it keeps decimal points in the output on any machine.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Scenes.Start();
			Console.WriteLine("Loaded the first scene \"" + Scene + "\"");

			StateManager.instance.StartMode("Deathmatch");
			// Waits at most 300 frames (five seconds) and stops as soon as the level scene is
			// active; a scene that never loads falls through to the print with whatever name is
			// active.
			for (int i = 0; i < 300 && Scene != "Deathmatch 1"; i++)
				Step(1);
			Console.WriteLine("StartMode(\"Deathmatch\") loaded \"" + Scene + "\", target score " + StateManager.instance.maxScore);
			Step(40);

			// Player 1 joins and wakes with the keyboard. A gamepad that joins takes the keyboard's
			// slot, as the project's join rule has it, so the keyboard joins again as player 2.
			EngineHost.SetKey(KeyCode.Space, true);
			// Space is held for a single frame, then released.
			Step(1);
			EngineHost.SetKey(KeyCode.Space, false);
			Console.WriteLine("Space: slot 1 " + Slot(1) + "; " + Describe(Player(1)) + (Player(1).playing ? ", playing" : ""));
			InputDevice gamepad = new InputDevice("Gamepad 1");
			InControl.InputManager.AttachDevice(gamepad);
			gamepad.SetControl(InputControlType.Action1, 1);
			Step(1);
			gamepad.SetControl(InputControlType.Action1, 0);
			Console.WriteLine("Gamepad Action1: slot 1 " + Slot(1) + ", slot 2 " + Slot(2));
			Step(1);
			EngineHost.SetKey(KeyCode.Space, true);
			Step(1);
			EngineHost.SetKey(KeyCode.Space, false);
			Console.WriteLine("Space again: slot 2 " + Slot(2) + "; " + Describe(Player(2)) + (Player(2).playing ? ", playing" : ""));

			// Player 2 runs right, jumps, and walks back.
			EngineHost.SetKey(KeyCode.D, true);
			Step(30);
			EngineHost.SetKey(KeyCode.D, false);
			Console.WriteLine("After running right: " + Describe(Player(2)));
			EngineHost.SetKey(KeyCode.Space, true);
			// Space is held for ten frames here, longer than the one-frame join press.
			Step(10);
			EngineHost.SetKey(KeyCode.Space, false);
			Console.WriteLine("Jumping: " + Describe(Player(2)));
			Step(60);
			Console.WriteLine("Landed: " + Describe(Player(2)));
			EngineHost.SetKey(KeyCode.A, true);
			Step(30);
			EngineHost.SetKey(KeyCode.A, false);
			Step(60);
			Console.WriteLine("Back: " + Describe(Player(2)) + "; " + Describe(Player(1)) + (Player(1).invulnerable ? ", invulnerable" : ""));

			// Player 2 aims at player 1 with the mouse and charges a blast for two seconds.
			EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(Player(1).GetCenter()));
			// Button 1 stays held for 120 frames, two seconds of charging, before it is released
			// below.
			EngineHost.SetMouseButton(1, true);
			Step(120);
			Console.WriteLine("Charging: " + Describe(Player(2)));
			EngineHost.SetMouseButton(1, false);
			Step(2);
			// A null result means no blast object exists two frames after release; the report then
			// prints "none".
			Blast blast = UnityEngine.Object.FindObjectOfType<Blast>();
			Console.WriteLine("Blast fired with energy " + (blast == null ? "none" : blast.energy.ToString("F1") + " along " + blast.direction));
			// Polls frame by frame for up to 60 frames and stops as soon as player 1 records a
			// blast sender.
			for (int i = 0; i < 60 && Player(1).blastSender == null; i++)
				Step(1);
			Console.WriteLine("Player 1 hit by player " + (Player(1).blastSender == null ? "nobody" : Player(1).blastSender.playerNum.ToString()) + ", velocity " + Player(1).GetComponent<Rigidbody2D>().velocity);

			for (int i = 0; i < 600 && Scene != "Score"; i++)
			{
				// State is sampled before each step so that only the frame where dead turns from
				// false to true prints, along with the last position player 1 had while alive.
				bool wasDead = Player(1).dead;
				Vector2 last = Player(1).GetCenter();
				Step(1);
				if (!wasDead && Player(1).dead)
					Console.WriteLine("Player 1 fell out at " + last + " and died, lives " + Player(1).lives + "; scores " + string.Join(", ", StateManager.instance.scores));
			}
			Console.WriteLine("Round over: scene \"" + Scene + "\", scores " + string.Join(", ", StateManager.instance.scores));
			// Captured before BasicExample is loaded, because the active scene changes right after
			// this and would no longer be "Score".
			bool roundEnded = Scene == "Score";

			// InControl's BasicExample: the gamepad's left stick turns the cube, its buttons tint it.
			SceneManager.LoadSceneAsync("BasicExample", LoadSceneMode.Single);
			// The cube lookup below depends on this single step having made BasicExample's objects
			// exist.
			Step(1);
			GameObject cube = GameObject.FindObjectOfType<BasicExample.BasicExample>().gameObject;
			// The stick stays at 1 for both passes, and Action1 is never released, so the Action2
			// report is taken with both buttons held.
			gamepad.SetControl(InputControlType.LeftStickX, 1);
			foreach (InputControlType button in new[] { InputControlType.Action1, InputControlType.Action2 })
			{
				gamepad.SetControl(button, 1);
				Step(10);
				Console.WriteLine("BasicExample with " + button + " held: rotation " + cube.transform.localEulerAngles + ", colour " + cube.GetComponent<Renderer>().material.color);
			}
			return roundEnded ? 0 : 1;
		}
	}
}
