/*
 * Exercises the Base component library in a bare world. Each test clears engine and InControl
 * state with NewWorld, builds its GameObjects and components by hand, then steps whole 1/60 s
 * frames and checks transforms, colours, labels and end callbacks. The values traced follow from
 * the settings each test passes; for example, a 0.5 s fade is half done after 15 frames. Both test
 * classes drive the same static EngineHost and InputManager, so the assembly attribute turns off
 * parallel runs. Two tests stepping one world together would see each other's objects and time.
 */
using System.Collections;
using System.Collections.Generic;
using Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// The component library's jobs, through its public calls.
	/// </summary>
	public class LibraryTests
	{
		private const float Frame = 1f / 60f;

		private static void NewWorld()
		{
			// Both resets go together so that no objects, scenes or devices remain from an earlier
			// test. Job27_SecondsToTimeString skips this because it only formats numbers.
			EngineHost.Reset();
			InControl.InputManager.Reset();
		}

		/// <summary>
		/// Steps the seconds rounded to whole frames: 0.25 s is 15 frames, 0.55 s is 33 and 2.1 s
		/// is 126.
		/// </summary>
		private static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds * 60f); i > 0; i--)
				EngineHost.Step(Frame);
		}

		private static GameObject MainCamera()
		{
			GameObject g = new GameObject("Main Camera");
			// The tag lets Camera.main find this camera.
			g.tag = "MainCamera";
			g.AddComponent<Camera>();
			return g;
		}

		/// <summary>
		/// A player as a game subclasses one, invulnerable for half a second after each revive; it
		/// shows its six contact flags.
		/// </summary>
		private class ProbedPlayer : BasePlayer
		{
			protected override void Awake()
			{
				base.Awake();
				// Set after base.Awake has run, so whatever Awake assigns is replaced. Job29
				// relies on this 0.5 s value.
				invulnerableCooldown = 0.5f;
			}

			public bool[] Contacts()
			{
				// The order is up, down, left, right, front, back, as Job29 compares it.
				return new[] { collidingUp, collidingDown, collidingLeft, collidingRight, collidingFront, collidingBack };
			}
		}

		[Fact]
		public void Job20_Extensions()
		{
			NewWorld();
			GameObject cube = new GameObject("Cube");
			MeshRenderer mesh = cube.AddComponent<MeshRenderer>();
			BaseTravel mono = cube.AddComponent<BaseTravel>();
			// Scale (2, 4, 6) at (1, 2, 3) gives the edges left 1 - 1 = 0, top 2 + 2 = 4 and back
			// 3 + 3 = 6. The box reaches half its scale on each side of its position.
			cube.ChangeScale(2f, 4f, 6f);
			mono.ChangePos(1f, 2f, 3f);
			Assert.Equal(0f, mono.GetLeft());
			Assert.Equal(4f, cube.GetTop());
			Assert.Equal(6f, mono.GetBack());
			// SetRight(10) moves the centre to x 9, SetBottom(0) moves it to y 2 and SetFront(1)
			// moves it to z 4, since front is z - 3.
			mono.SetRight(10f);
			cube.SetBottom(0f);
			mono.SetFront(1f);
			Assert.True(cube.GetCenter() == new Vector3(9f, 2f, 4f));
			// The first ChangeRotY sets 30, and the call with true adds 15, giving 45.
			mono.ChangeRotY(30f);
			cube.ChangeRotY(15f, true);
			Assert.Equal(45f, cube.transform.localEulerAngles.y, 0.001);
			// The RGB change keeps the alpha, and the alpha change keeps the RGB.
			mono.ChangeColorRGB(1f, 0f, 0f);
			cube.ChangeColorAlpha(0.25f);
			Assert.True(mesh.material.color == new Color(1f, 0f, 0f, 0.25f));

			GameObject sprite = new GameObject("Sprite");
			SpriteRenderer render = sprite.AddComponent<SpriteRenderer>();
			// A 2 by 1 sprite scaled by 2 covers 4 by 2. A left edge of 0 puts the centre at x 2,
			// a top of 5 puts it at y 4, and the right edge is at 4.
			render.sprite = new Sprite("Box", 2f, 1f);
			BaseTravel2D mono2D = sprite.AddComponent<BaseTravel2D>();
			mono2D.ChangeScaleXY(2f, 2f);
			sprite.SetLeft2D(0f);
			mono2D.SetTop(5f);
			Assert.True(mono2D.GetCenter() == new Vector2(2f, 4f));
			Assert.Equal(4f, sprite.GetRight2D());
			mono2D.ChangeColorAlpha(0.5f);
			sprite.ChangeColor2DRGB(0f, 1f, 0f);
			Assert.True(render.color == new Color(0f, 1f, 0f, 0.5f));
		}

		[Fact]
		public void Job21_Transitions()
		{
			NewWorld();
			GameObject cube = new GameObject("Cube");
			cube.AddComponent<MeshRenderer>();
			cube.ChangePosX(1f);
			BaseTransition t3D = cube.AddComponent<BaseTransition>();
			t3D.transitionInAutoStart = true;
			t3D.transitionInType = BaseTransition.TransitionInType.left;
			t3D.transitionInWait = 0.5f;
			t3D.transitionOutAutoStart = true;
			t3D.transitionOutType = BaseTransition.TransitionOutType.rotateZ;

			GameObject panel = new GameObject("Panel");
			GameObject sprite = new GameObject("Sprite");
			sprite.AddComponent<SpriteRenderer>();
			sprite.transform.parent = panel.transform;
			BaseTransition2D t2D = sprite.AddComponent<BaseTransition2D>();
			t2D.transitionInAvailable = t2D.transitionOutAvailable = true;
			t2D.transitionInType = BaseTransition2D.Transition2DInType.rotate;
			t2D.transitionOutType = BaseTransition2D.Transition2DOutType.shrink;
			GameObject label = new GameObject("Label");
			label.AddComponent<RectTransform>().position = new Vector3(640f, 360f, 0f);
			label.AddComponent<CanvasGroup>().alpha = 0.5f;
			label.transform.parent = panel.transform;
			BaseTransitionUI tUI = label.AddComponent<BaseTransitionUI>();
			tUI.transitionInAvailable = tUI.transitionOutAvailable = true;
			tUI.transitionOutType = BaseTransitionUI.TransitionUIOutType.left;

			// The 2D sprite turns in and the UI label grows in; the cube waits off to the right.
			Assert.Equal(0.5f, BaseQuick.ShowAllWithTransition(panel));
			Run(0.25f);
			// At 0.25 s the cube is still waiting at x 11, ten right of its x of 1, with alpha 0.
			// The sprite has turned half of 360, and the label has half its scale and half of its
			// CanvasGroup alpha of 0.5.
			Assert.Equal(11f, cube.transform.position.x);
			Assert.Equal(0f, cube.GetColorAlpha());
			Assert.Equal(180f, sprite.transform.localEulerAngles.z, 0.01);
			Assert.Equal(0.5f, label.transform.localScale.x, 0.001);
			Assert.Equal(0.25f, label.GetComponent<CanvasGroup>().alpha, 0.001);

			// At 0.8 s the cube is partway in, near x 5 and alpha 0.6. The sprite and label have
			// finished and hold their whole pose.
			Run(0.55f);
			Assert.Equal(5f, cube.transform.position.x, 0.4);
			Assert.Equal(0.6f, cube.GetColorAlpha(), 0.04);
			Assert.Equal(0f, sprite.transform.localEulerAngles.z);
			Assert.Equal(1f, label.transform.localScale.x);
			Assert.Equal(0.5f, label.GetComponent<CanvasGroup>().alpha);

			// Removing shrinks the sprite and slides the label out to the left, then destroys them.
			Assert.Equal(0.5f, BaseQuick.RemoveAllWithTransition(panel));
			Run(0.25f);
			// Halfway out, the sprite is at half scale and the label has moved from x 640 to about
			// 265.
			Assert.Equal(0.5f, sprite.transform.localScale.x, 0.001);
			Assert.Equal(265f, label.transform.position.x, 0.5);
			Run(0.25f);
			// By 0.5 s after the remove call, the cube's rotateZ exit has turned it to near 150
			// degrees.
			Assert.Equal(150f, cube.transform.localEulerAngles.z, 10.0);
			Run(0.3f);
			// Destroyed objects compare equal to null: the sprite and label go with their
			// transitions, and the panel stays. The cube is only deactivated and is back at x 1.
			Assert.True(sprite == null && label == null && panel != null);
			Assert.False(cube.activeSelf);
			Assert.True(cube != null && cube.transform.position == new Vector3(1f, 0f, 0f));

			// The helpers start their transitions. One that starts halfway through the other way
			// still ends on the whole pose, and a second exit call changes nothing.
			GameObject box = new GameObject("Box");
			box.AddComponent<MeshRenderer>();
			GameObject tile = new GameObject("Tile");
			tile.AddComponent<SpriteRenderer>();
			GameObject button = new GameObject("Button");
			button.AddComponent<RectTransform>().position = new Vector3(640f, 360f, 0f);
			// The helpers start their transitions at once. Each fade takes 0.5 s, so after 15
			// frames the alpha is near 0.5.
			BaseTransition.StartTransitionIn(box, BaseTransition.TransitionInType.fade, 0f, 0.5f);
			BaseTransition2D.StartTransitionIn(tile, BaseTransition2D.Transition2DInType.fade, 0f, 0.5f);
			BaseTransitionUI.StartTransitionIn(button, BaseTransitionUI.TransitionUIInType.grow, 0f, 0.5f);
			Run(0.25f);
			Assert.Equal(0.5f, box.GetColorAlpha(), 0.05);
			Assert.Equal(0.5f, tile.GetComponent<SpriteRenderer>().color.a, 0.05);
			BaseTransition.StartTransitionOut(box, BaseTransition.TransitionOutType.fade, 0f, 0.5f, false);
			BaseTransition.StartTransitionOut(box, BaseTransition.TransitionOutType.fade, 0f, 0.5f, true);
			BaseTransition2D.StartTransitionOut(tile, BaseTransition2D.Transition2DOutType.shrink, 0f, 0.5f, false);
			BaseTransitionUI.StartTransitionOut(button, BaseTransitionUI.TransitionUIOutType.left, 0f, 0.5f, false);
			Run(0.25f);
			// The tile is half shrunk at 0.25 s. The in calls that follow turn the tile and the
			// button back toward their whole pose.
			Assert.Equal(0.5f, tile.transform.localScale.x, 0.05);
			BaseTransition2D.StartTransitionIn(tile, BaseTransition2D.Transition2DInType.fade, 0f, 0.5f);
			BaseTransitionUI.StartTransitionIn(button, BaseTransitionUI.TransitionUIInType.fade, 0f, 0.5f);
			Run(0.55f);
			// Fading out leaves the box inactive, not destroyed, with its alpha reset to 1. The
			// tile and the button end at full size, fully opaque, and the button is back at x 640.
			Assert.True(box != null && !box.activeSelf);
			Assert.Equal(1f, box.GetColorAlpha());
			Assert.True(tile.activeSelf);
			Assert.Equal(1f, tile.GetComponent<SpriteRenderer>().color.a);
			Assert.Equal(1f, tile.transform.localScale.x);
			Assert.Equal(640f, button.transform.position.x);
			Assert.Equal(1f, button.transform.localScale.x);
			Assert.Equal(1f, button.GetComponent<CanvasGroup>().alpha);
		}

		[Fact]
		public void Job22_SimpleEffects()
		{
			NewWorld();
			int ends = 0, endlessEnds = 0;
			GameObject cube = new GameObject("Cube");
			cube.AddComponent<MeshRenderer>();
			// Starts a pulse with a count of 2 and 1 s, two spins with a count of 0 that run
			// without end, and a single 1 s fadeout. Only the counted effects add to ends.
			BaseSimpleEffects.StartEffect(cube, BaseSimpleEffects.EffectType.pulse, 2, 1f, () => ends++);
			GameObject sprite = new GameObject("Sprite");
			sprite.AddComponent<SpriteRenderer>();
			sprite.ChangeRotZ(10f);
			BaseSimpleEffects2D spin = BaseSimpleEffects2D.StartEffect(sprite, BaseSimpleEffects2D.EffectType.spin, 0, 1f, () => endlessEnds++);
			GameObject wheel = new GameObject("Wheel");
			wheel.AddComponent<MeshRenderer>();
			wheel.ChangeRotZ(30f);
			BaseSimpleEffects.StartEffect(wheel, BaseSimpleEffects.EffectType.spinZ, 0, 1f, () => endlessEnds++);
			GameObject label = new GameObject("Label");
			label.AddComponent<RectTransform>();
			BaseSimpleEffectsUI.StartEffect(label, BaseSimpleEffectsUI.EffectUIType.fadeout, 1, 1f, () => ends++);

			Run(0.25f);
			// At 0.25 s the pulse scale is 1.0625. Each spin has added 90 degrees (10 to 100, and
			// 30 to 120), which is a full turn per second, and the fade is at alpha 0.75.
			Assert.Equal(1.0625f, cube.transform.localScale.x, 0.001);
			Assert.Equal(100f, sprite.transform.localEulerAngles.z, 0.01);
			Assert.Equal(120f, wheel.transform.localEulerAngles.z, 0.01);
			Assert.Equal(0.75f, label.GetComponent<CanvasGroup>().alpha, 0.001);

			// The counted pulse and fade end once each; the endless spin keeps turning.
			Run(2.1f);
			// After 2.35 s the two pulses and the fade have ended and been reset. The spin has
			// added 846 degrees, and 856 wraps to 136, which is within 10 of 130.
			Assert.Equal(1f, cube.transform.localScale.x);
			Assert.Equal(0f, label.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(2, ends);
			Assert.Equal(130f, sprite.transform.localEulerAngles.z, 10.0);
			// Stop puts the sprite back at its starting angle of 10.
			spin.Stop();
			Assert.Equal(10f, sprite.transform.localEulerAngles.z);

			// Two 0.25 s shakes keep x within 0.01 of 0, then put it back exactly on 0 and raise
			// ends to 3. The endless spins never add to endlessEnds.
			BaseSimpleEffects2D.StartEffect(sprite, BaseSimpleEffects2D.EffectType.shake, 2, 0.25f, () => ends++);
			Run(0.25f);
			Assert.NotEqual(0f, sprite.transform.position.x);
			Assert.InRange(sprite.transform.position.x, -0.01f, 0.01f);
			Run(0.5f);
			Assert.Equal(Vector3.zero, sprite.transform.position);
			Assert.Equal(3, ends);
			Assert.Equal(0, endlessEnds);
		}

		[Fact]
		public void Job23_Travel()
		{
			NewWorld();
			int ends = 0;
			GameObject target = new GameObject("Target");
			target.ChangePos(0f, 6f, 6f);
			GameObject toPos = new GameObject("ToPosition");
			// Speed 5 over the distance of 5 to (3, 4, 0) takes 1 s, so at 0.5 s the object is at
			// (1.5, 2, 0).
			BaseTravel.ToPositionWithSpeed(toPos, new Vector3(3f, 4f, 0f), 5f, () => ends++);
			GameObject toTarget = new GameObject("ToTarget");
			BaseTravel.ToTargetInTime(toTarget, target, 1f, () => ends++);
			GameObject forever = new GameObject("Forever");
			// Moves along (1, 0) at speed 2 without end: x is 5 after 2.5 s, and the end function
			// is never called.
			BaseTravel2D.WithSpeed(forever, new Vector2(1f, 0f), 2f, () => ends++);
			GameObject chaser = new GameObject("Chaser");
			// The 2D chase at speed 3 toward the target's y of 6 reaches y 1.5 at 0.5 s and y 6 at
			// 2 s.
			BaseTravel2D.ToTargetWithSpeed(chaser, target, 3f, () => ends++);
			GameObject inTime = new GameObject("InTime");
			BaseTravel.ToPositionInTime(inTime, new Vector3(0f, -6f, 3f), 0.5f, () => ends++);
			GameObject inTime2D = new GameObject("InTime2D");
			BaseTravel2D.ToPositionInTime(inTime2D, new Vector2(6f, 0f), 0.5f, () => ends++);

			// The travels in a time end on their positions, on the frame that reaches the time.
			Run(0.5f);
			Assert.True(Vector3.Distance(inTime.transform.position, new Vector3(0f, -6f, 3f)) < 0.001f);
			Assert.Equal(6f, inTime2D.transform.position.x, 0.001);
			// Only the two 0.5 s travels have ended so far. The 1 s travel to the target is
			// halfway, at z 3 of 6.
			Assert.Equal(2, ends);
			Assert.True(Vector3.Distance(toPos.transform.position, new Vector3(1.5f, 2f, 0f)) < 0.01f);
			Assert.Equal(3f, toTarget.transform.position.z, 0.2);
			Assert.Equal(1.5f, chaser.transform.position.y, 0.01);

			Run(2f);
			Assert.True(Vector3.Distance(toPos.transform.position, new Vector3(3f, 4f, 0f)) < 0.1f);
			Assert.Equal(6f, chaser.transform.position.y, 0.1);
			Assert.Equal(5f, forever.transform.position.x, 0.01);
			// Reaching 5 adds the travel by speed, the timed travel to the target and the 2D
			// chase. The endless travel never ends.
			Assert.Equal(5, ends);
			Assert.True(Vector3.Distance(toTarget.transform.position, target.transform.position) < 0.01f);

			// A travel at no distance or in no time ends at once, on its position.
			ends = 0;
			// These travels end inside the call, with no frame stepped.
			BaseTravel.ToPositionWithSpeed(new GameObject("Still"), Vector3.zero, 1f, () => ends++);
			BaseTravel2D.ToPositionWithSpeed(new GameObject("Still2D"), Vector2.zero, 1f, () => ends++);
			GameObject jump = new GameObject("Jump");
			BaseTravel.ToPositionInTime(jump, new Vector3(2f, 0f, 0f), 0f, () => ends++);
			GameObject jump2D = new GameObject("Jump2D");
			BaseTravel2D.ToPositionInTime(jump2D, new Vector2(2f, 0f), 0f, () => ends++);
			Assert.Equal(4, ends);
			Assert.Equal(new Vector3(2f, 0f, 0f), jump.transform.position);
			Assert.Equal(new Vector3(2f, 0f, 0f), jump2D.transform.position);

			// An end function may start the next travel; a fast chase stops on its target, as a 2D
			// travel to it in a time does; a travel in a direction drops an earlier chase.
			GameObject toTarget2D = new GameObject("ToTarget2D");
			BaseTravel2D.ToTargetInTime(toTarget2D, target, 0.5f, () => ends++);
			GameObject chained = new GameObject("Chained");
			BaseTravel.ToPositionInTime(chained, new Vector3(1f, 0f, 0f), 0.5f, () => BaseTravel.ToPositionInTime(chained, new Vector3(1f, 1f, 0f), 0.5f, () => ends++));
			GameObject chained2D = new GameObject("Chained2D");
			BaseTravel2D.ToPositionInTime(chained2D, new Vector2(1f, 0f), 0.5f, () => BaseTravel2D.ToPositionInTime(chained2D, new Vector2(1f, 1f), 0.5f, () => ends++));
			BaseTravel.ToTargetWithSpeed(new GameObject("Fast"), target, 100f, () => ends++);
			BaseTravel2D.ToTargetWithSpeed(new GameObject("Fast2D"), target, 100f, () => ends++);
			GameObject turned = new GameObject("Turned");
			BaseTravel.ToTargetWithSpeed(turned, target, 1f);
			BaseTravel.WithSpeed(turned, new Vector2(-1f, 0f), 1f);
			GameObject turned2D = new GameObject("Turned2D");
			BaseTravel2D.ToTargetWithSpeed(turned2D, target, 1f);
			BaseTravel2D.WithSpeed(turned2D, new Vector2(-1f, 0f), 1f);
			Run(1.1f);
			// ends goes from 4 to 9 by adding the timed 2D chase, the second leg of each chain and
			// both fast chases. The turned objects have no end function.
			Assert.Equal(9, ends);
			Assert.True(Vector2.Distance(toTarget2D.transform.position, target.transform.position) < 0.01f);
			Assert.True(Vector3.Distance(chained.transform.position, new Vector3(1f, 1f, 0f)) < 0.001f);
			Assert.True(Vector3.Distance(chained2D.transform.position, new Vector3(1f, 1f, 0f)) < 0.001f);
			// The direction replaced the chase, so 1.1 s at speed 1 along -x puts both objects at
			// x -1.1.
			Assert.True(Vector3.Distance(turned.transform.position, new Vector3(-1.1f, 0f, 0f)) < 0.01f);
			Assert.True(Vector3.Distance(turned2D.transform.position, new Vector3(-1.1f, 0f, 0f)) < 0.01f);
		}

		[Fact]
		public void Job24_FillBars()
		{
			NewWorld();
			MainCamera();
			GameObject hero = new GameObject("Hero");
			hero.ChangePos(2f, 3f, 0f);
			GameObject bar = new GameObject("Bar");
			GameObject fill = new GameObject("Fill");
			fill.transform.parent = bar.transform;
			BaseFillBar fill3D = fill.AddComponent<BaseFillBar>();
			// Percent is clamped to the range 0 to 1 and written to the fill's x scale: 1.5 gives
			// 1, and 0.25 gives 0.25.
			fill3D.percent = 1.5f;
			Assert.Equal(1f, fill.transform.localScale.x);
			fill3D.percent = 0.25f;
			Assert.Equal(0.25f, fill.transform.localScale.x);
			// FollowObject moves the parent bar, not the fill, to the hero plus the offset on the
			// next frame: (2, 3) + (0, 1).
			fill3D.FollowObject(hero, new Vector3(0f, 1f, 0f));
			EngineHost.Step(Frame);
			Assert.Equal(new Vector3(2f, 4f, 0f), bar.transform.position);

			GameObject bar2D = new GameObject("Bar2D");
			GameObject fill2DObject = new GameObject("Fill2D");
			fill2DObject.transform.parent = bar2D.transform;
			BaseFillBar2D fill2D = fill2DObject.AddComponent<BaseFillBar2D>();
			// A percent of -1 is clamped to 0.
			fill2D.percent = -1f;
			Assert.Equal(0f, fill2D.percent);
			Assert.Equal(0f, fill2DObject.transform.localScale.x);
			fill2D.FollowObject(hero, new Vector2(0f, 2f));
			// Show(false) hides the parent bar. Show(true) shows it again and places it at once at
			// the hero's new x of 5 plus the offset, giving (5, 5).
			fill2D.Show(false);
			Assert.False(bar2D.activeSelf);
			hero.ChangePosX(5f);
			fill2D.Show(true);
			Assert.True(bar2D.activeSelf && bar2D.transform.position == new Vector3(5f, 5f, 0f));
			fill2D.SetParent(hero);
			Assert.Same(hero.transform, bar2D.transform.parent);
			// Delete destroys each bar together with its fill after a frame, while the followed
			// hero stays.
			fill2D.Delete();
			fill3D.Delete();
			EngineHost.Step(Frame);
			Assert.True(bar2D == null && fill2DObject == null && bar == null && hero != null);
		}

		[Fact]
		public void Job25_FloatingText()
		{
			NewWorld();
			MainCamera();
			GameObject text = new GameObject("Text");
			TextMesh mesh = text.AddComponent<TextMesh>();
			text.AddComponent<BaseTransition>().transitionOutAvailable = true;
			BaseFloatingText floating = text.AddComponent<BaseFloatingText>();
			floating.text = "+10";
			floating.fontSize = 24;
			floating.color = Color.red;
			floating.waitStartTime = 0.5f;
			floating.travelTime = 0.5f;
			GameObject text2D = new GameObject("Text2D");
			TextMesh mesh2D = text2D.AddComponent<TextMesh>();
			text2D.AddComponent<BaseTransition2D>().transitionOutAvailable = true;
			text2D.AddComponent<BaseFloatingText2D>().text = "+5";

			// One frame applies the text, size and colour to each TextMesh.
			EngineHost.Step(Frame);
			Assert.True(mesh.text == "+10" && mesh.fontSize == 24 && mesh.color == Color.red && mesh2D.text == "+5");
			// The 3D text waits waitStartTime of 0.5 s, so at 0.4 s it has not moved. The 2D text,
			// on its own settings, is already near 1.2, rising about 3 units a second.
			Run(0.4f);
			Assert.Equal(0f, text.transform.position.y);
			Assert.Equal(1.2f, text2D.transform.position.y, 0.1);
			Run(1.2f);
			// At 1.6 s the 3D text has stopped at 1.5 with its travel done, while the 2D text is
			// near 4.8.
			Assert.Equal(1.5f, text.transform.position.y, 0.001);
			Assert.Equal(4.8f, text2D.transform.position.y, 0.1);
			// By 3.1 s both texts have gone out with their transitions and been destroyed.
			Run(1.5f);
			Assert.True(text == null && text2D == null);
		}

		[Fact]
		public void Job26_UILabels()
		{
			NewWorld();
			Sprite on = new Sprite("On", 1f, 1f);
			Sprite off = new Sprite("Off", 1f, 1f);
			BaseLivesCounterUI lives = new GameObject("Lives").AddComponent<BaseLivesCounterUI>();
			lives.activeLife = on;
			lives.inactiveLife = off;
			lives.lifeImages = new List<Image>();
			for (int i = 0; i < 4; i++)
				lives.lifeImages.Add(new GameObject("Life").AddComponent<Image>());
			GameObject score = new GameObject("Score");
			Text scoreText = score.AddComponent<Text>();
			score.AddComponent<BaseScoreLabelUI>().score = 50;
			GameObject clock = new GameObject("Clock");
			Text clockText = clock.AddComponent<Text>();
			clock.AddComponent<BaseTimeLabelUI>().time = 75f;

			EngineHost.Step(Frame);
			// One frame in, three of the four lives show as on. The score label is still counting
			// and reads "17", and 75 s shows as "01:15".
			Assert.Equal(new[] { on, on, on, off }, lives.lifeImages.ConvertAll(image => image.sprite));
			Assert.Equal("17", scoreText.text);
			Assert.Equal("01:15", clockText.text);
			// Setting currentLives updates the images at once, with no frame stepped.
			lives.currentLives = 1;
			Assert.Equal(new[] { on, off, off, off }, lives.lifeImages.ConvertAll(image => image.sprite));
			// Six frames later the score label has reached 50.
			Run(0.1f);
			Assert.Equal("50", scoreText.text);
		}

		[Fact]
		public void Job27_SecondsToTimeString()
		{
			// Seconds alone give two digits, and a negative time keeps a leading minus. Hours and
			// days appear once the value reaches them: 3725 is 1 h 2 min 5 s, and 86400 is one
			// day. The four true flags add every field plus milliseconds.
			Assert.Equal("05", BaseQuick.SecondsToTimeString(5f));
			Assert.Equal("-01:15", BaseQuick.SecondsToTimeString(-75f));
			Assert.Equal("01:02:05", BaseQuick.SecondsToTimeString(3725f));
			Assert.Equal("00:00:00:05.250", BaseQuick.SecondsToTimeString(5.25f, true, true, true, true));
			Assert.Equal("01:00:00:00", BaseQuick.SecondsToTimeString(86400f));
		}

		[Fact]
		public void Job27_WaitForRealTimeAndCameraWorld()
		{
			NewWorld();
			MainCamera().transform.position = new Vector3(2f, 1f, -10f);
			// With no size set, the view is 10 tall and 10 × 16 / 9 = 160/9 wide, centred on (2,
			// 1). That gives a left edge of 2 - 80/9, a bottom of -4 and a top of 6.
			Assert.Equal(160f / 9f, BaseQuick2D.GetCameraWorldSize().x, 0.0001);
			Assert.Equal(10f, BaseQuick2D.GetCameraWorldSize().y, 0.0001);
			Assert.Equal(2f - 80f / 9f, BaseQuick2D.GetCameraWorldLeft(), 0.0001);
			Assert.Equal(2f + 80f / 9f, BaseQuick2D.GetCameraWorldRight(), 0.0001);
			Assert.Equal(-4f, BaseQuick2D.GetCameralWorldBottom(), 0.0001);
			Assert.Equal(6f, BaseQuick2D.GetCameraWorldTop(), 0.0001);

			bool waited = false;
			// InputManager.instance only hosts the coroutine here. Reading it creates one in the
			// fresh world, as Job31 shows.
			MonoBehaviour host = InputManager.instance;
			IEnumerator Pause()
			{
				yield return host.StartCoroutine(BaseQuick.WaitForRealTime(1f));
				waited = true;
			}
			// With timeScale at 0, 54 frames of 1/60 s are not yet a second but 66 frames are, so
			// the wait counts unscaled time.
			Time.timeScale = 0f;
			host.StartCoroutine(Pause());
			Run(0.9f);
			Assert.False(waited);
			Run(0.2f);
			Assert.True(waited);
		}

		[Fact]
		public void Job28_Randomer()
		{
			NewWorld();
			BaseRandomer randomer = new BaseRandomer(4);
			// Every round of four draws gives each of 0 to 3 exactly once, in any order.
			for (int round = 0; round < 5; round++)
			{
				List<int> got = new List<int>();
				for (int i = 0; i < 4; i++)
					got.Add(randomer.GetRandomDivision());
				got.Sort();
				Assert.Equal(new[] { 0, 1, 2, 3 }, got);
			}
			// Ordered draws then step up by one, wrapping from 3 back to 0.
			int first = randomer.GetOrderedDivision();
			for (int i = 1; i <= 4; i++)
				Assert.Equal((first + i) % 4, randomer.GetOrderedDivision());
		}

		[Fact]
		public void Job29_BasePlayer()
		{
			NewWorld();
			GameObject floor = new GameObject("Floor");
			// The floor is 10 wide and 1 tall at y -1, so its top is at -0.5. The unit wall at x 1
			// has its right face at 1.5.
			floor.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
			floor.ChangePosY(-1f);
			new GameObject("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(1f, 0f, 0f);
			GameObject hero = new GameObject("Hero");
			// On its own layer, so the probes see only the level on layer 0.
			hero.layer = 8;
			// The unit hero at (2, 0, 0) has its bottom on the floor top and its left face on the
			// wall, so down and left are its only contacts.
			hero.ChangePos(2f, 0f, 0f);
			MeshRenderer mesh = hero.AddComponent<MeshRenderer>();
			hero.AddComponent<BoxCollider>();
			ProbedPlayer player = hero.AddComponent<ProbedPlayer>();

			EngineHost.Step(Frame);
			Assert.False(player.playing);
			// Holding Space for one frame wakes the player, invulnerable and with its renderer on.
			EngineHost.SetKey(KeyCode.Space, true);
			EngineHost.Step(Frame);
			EngineHost.SetKey(KeyCode.Space, false);
			Assert.True(player.playing && !player.dead && player.invulnerable && mesh.enabled);
			EngineHost.Step(Frame);
			Assert.Equal(new[] { false, true, true, false, false, false }, player.Contacts());
			Assert.Equal(0.5f, hero.GetColorAlpha());
			// Die during invulnerability is ignored, so lives stay at 1000.
			player.Die();
			Assert.Equal(1000, player.lives);

			Run(0.6f);
			Assert.False(player.invulnerable);
			Assert.Equal(1f, hero.GetColorAlpha());
			hero.ChangePos(5f, 5f, 0f);
			// Past the 0.5 s, 60 damage leaves 40 health. Another 60 kills the player, with health
			// held at 0, one life lost and the renderer hidden.
			player.TakeDamage(60f);
			Assert.Equal(40f, player.health);
			player.TakeDamage(60f);
			Assert.True(player.dead && player.health == 0f && player.lives == 999 && !mesh.enabled);
			// Die while already dead takes no further life.
			player.Die();
			Assert.Equal(999, player.lives);

			// After 1.1 s the player revives at its starting position (2, 0, 0), not at (5, 5, 0)
			// where it died, and is invulnerable again.
			Run(1.1f);
			Assert.True(!player.dead && player.invulnerable && mesh.enabled);
			Assert.Equal(new Vector3(2f, 0f, 0f), hero.transform.position);
		}

		[Fact]
		public void Job30_TestAnimations()
		{
			NewWorld();
			GameObject model = new GameObject("Model");
			Animator animator = model.AddComponent<Animator>();
			BaseTestAnimations test = model.AddComponent<BaseTestAnimations>();
			test.minAnimState = 1;
			test.maxAnimState = 3;
			test.changeTime = 0.5f;
			// States change every 0.5 s, which is 30 frames. Sampling at frames 15, 45, 75, 105
			// and 135, the middle of each half second, reads 1, 2 and 3, then wraps from
			// maxAnimState back to 1 and 2.
			int[] seen = new int[5];
			for (int frame = 0; frame < 150; frame++)
			{
				EngineHost.Step(Frame);
				if (frame % 30 == 15)
					seen[frame / 30] = animator.GetInteger("AnimState");
			}
			Assert.Equal(new[] { 1, 2, 3, 1, 2 }, seen);
		}

		[Fact]
		public void Job31_Singleton()
		{
			NewWorld();
			// The scene reads instance before its own object has woken.
			EngineHost.RegisterScene("One", () =>
			{
				new GameObject("Scene input").AddComponent<InputManager>();
				Assert.NotNull(InputManager.instance);
			});
			EngineHost.RegisterScene("Two", () => new GameObject("Later input").AddComponent<InputManager>());
			// Loading One builds its InputManager, which becomes instance. Loading Two keeps that
			// first object and leaves only one InputManager, so the second one is removed.
			EngineHost.LoadScene("One");
			InputManager first = InputManager.instance;
			Assert.Equal("Scene input", first.gameObject.name);
			SceneManager.LoadSceneAsync("Two", LoadSceneMode.Single);
			EngineHost.Step(Frame);
			Assert.Equal("Two", SceneManager.GetActiveScene().name);
			Assert.Same(first, InputManager.instance);
			Assert.Single(Object.FindObjectsOfType<InputManager>());

			// After a reset with no manager in the world, reading instance creates a new one named
			// "InputManager".
			NewWorld();
			Assert.Equal("InputManager", InputManager.instance.gameObject.name);
		}

		[Fact]
		public void Job32_Camera2D()
		{
			NewWorld();
			// No camera is tagged MainCamera.
			GameObject camera = new GameObject("Camera");
			camera.AddComponent<Camera>();
			BaseCamera2D view = camera.AddComponent<BaseCamera2D>();
			// With no MainCamera tag, cam still comes from the Camera on the same object. The view
			// starts orthographic at size 3.6, positioned at (6.4, 3.6, 0).
			Camera cam = view.cam;
			Assert.True(cam.orthographic && cam.orthographicSize == 3.6f);
			Assert.True(view.transform.position == new Vector3(6.4f, 3.6f, 0f));
			view.canMove = view.canZoom = view.boundX = view.boundZoom = true;
			view.leftBound = 0f;
			view.rightBound = 40f;
			view.zoomMin = 2f;
			view.zoomMax = 5f;

			// The zoom from 3.6 to 2.6 over 0.5 s and the move of x from 6.4 to 20 over 1 s run
			// together. At 0.25 s the size is 3.1 and x is 6.4 + 13.6 × 0.25 = 9.8, and both end
			// exactly on target.
			view.ZoomCamera(2.6f, 0.5f);
			view.MoveCamera(new Vector2(20f, 3.6f), 1f);
			Run(0.25f);
			Assert.Equal(3.1f, cam.orthographicSize, 0.01);
			Assert.Equal(9.8f, view.transform.position.x, 0.05);
			Run(0.85f);
			Assert.Equal(2.6f, cam.orthographicSize);
			Assert.Equal(20f, view.transform.position.x);

			// Past the limits the zoom stops at zoomMax and the view at the left bound.
			view.ZoomCamera(9f, 0.2f);
			view.MoveCamera(new Vector2(-10f, 3.6f), 0.5f);
			Run(1f);
			Assert.Equal(5f, cam.orthographicSize);
			// The move stops where the left edge meets leftBound 0, which puts x at the half width
			// 5 × 16 / 9 for the clamped size of 5.
			Assert.Equal(5f * 16f / 9f, view.transform.position.x, 0.001);
			// ResetCamera restores the size and position at once, without a frame.
			view.ResetCamera();
			Assert.True(cam.orthographicSize == 3.6f && view.transform.position == new Vector3(6.4f, 3.6f, 0f));
		}
	}
}
