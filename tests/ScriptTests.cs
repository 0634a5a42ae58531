/*
 * Tests cover the single scripts on a game level built with no melody: camera shakes, the audio
 * player, the screen flash, key bumps and tints, keyboard lookups, destroying pieces that leave
 * the view, and small utilities. Most of them start through StartGame, move the clock with
 * Program.Run and check transforms, colours or printed lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts' parts that the game's flow does not cover, on the "game" level as the example builds it, with no melody.
public partial class GameTests
{
	/// <summary>
	/// Running to 0.05 seconds lets about three frames pass before the test acts.
	/// </summary>
	List<KeyValuePair<float, KeyCode>> StartGame(){
		var presses = Start("");
		Program.Run(presses, 0.05f);
		return presses;
	}

	[Fact]
	public void SimpleShakeMovesTheTransformWhileItLastsThenPutsItBack(){
		// This test loads no level, so a bare object carrying ShakeControl stands in as the
		// camera.
		Transform camera = new GameObject("camera").AddComponent<ShakeControl>().transform;
		ShakeControl.Shake(new SimpleShake(0.5f, 0.2f));
		Program.Run(new List<KeyValuePair<float, KeyCode>>(), 0.1f);
		Assert.NotEqual(Vector3.zero, camera.localPosition);
		Assert.True(Vector3.Distance(Vector3.zero, camera.localPosition) <= 0.5f);
		Program.Run(new List<KeyValuePair<float, KeyCode>>(), 0.25f);
		// After 0.25 seconds, past the 0.2 the shake lasts, the position is back at zero.
		Assert.Equal(Vector3.zero, camera.localPosition);
	}

	[Fact]
	public void ShakesTurnAndMoveTheCameraAndDropTheirTypeOrAll(){
		var presses = StartGame();
		Transform camera = Camera.main.transform;
		ShakeControl.Shake(new RotationShake(10f, 1f, false));
		Program.Run(presses, Time.time + 0.05f);
		Assert.InRange(Mathf.Abs(camera.rotation.eulerAngles.z), 0.001f, 5f);

		ShakeControl.Shake(new SimpleShake(0.5f, 1f));
		// With the second flag, this zero rotation shake takes the place of the earlier one, so
		// the angle returns to zero while the simple shake still moves the camera.
		ShakeControl.Shake(new RotationShake(0f, 1f, false), true);
		Program.Run(presses, Time.time + 0.05f);
		Assert.Equal(0f, camera.rotation.eulerAngles.z);
		Assert.NotEqual(Vector3.zero, camera.localPosition);

		// The third flag drops every running shake, so only the upward shake is left. x stays at 0
		// and y comes near 1.
		ShakeControl.Shake(new DirectionShake(new Vector2(0f, 1f), 0.2f, 0.2f), false, true);
		Program.Run(presses, Time.time + 0.2f);
		Assert.Equal(0f, camera.localPosition.x);
		Assert.InRange(camera.localPosition.y, 0.9f, 1.01f);
		Program.Run(presses, Time.time + 0.25f);
		Assert.Equal(Vector3.zero, camera.localPosition);
	}

	[Fact]
	public void AudioPlaysSoundsAsConfiguredAndLetsThemGo(){
		var presses = StartGame();
		Audio audio = Audio.Get();
		var halved = new Audio.SoundConfig { volumeDownIfDuplicated = true, baseVolume = 0.5f, basePitch = 2f };
		// The volume goes 0.5, 0.375, 0.25 and then 0.175 as the same clip repeats. The last value
		// is logged rounded as 0.18.
		Assert.Equal(new[] { 0.5f, 0.375f, 0.25f, 0.175f }, Enumerable.Range(0, 4).Select(i => audio.PlaySound("do", halved).source.volume));
		Assert.Single(Lines("play do volume 0.18 pitch 2.00"));
		// With randomizePitch the pitch stays between 0.7 and 1.3.
		Assert.InRange(audio.PlaySound("re", new Audio.SoundConfig { randomizePitch = true }).source.pitch, 0.7f, 1.3f);

		AudioSource hit = audio.PlaySound("hit").source;
		Program.Run(presses, Time.time + 1.2f); // the clip's 0.25 s and the second that Audio adds
		Assert.True(hit != null);
		// About 1.3 seconds after the hit started, its source has been destroyed.
		Program.Run(presses, Time.time + 0.1f);
		Assert.True(hit == null);

		// A clip name that is not found returns null and prints a warning.
		Assert.Null(audio.PlaySound("nothing"));
		Assert.Single(Lines("warning Audio: nothing wasnt found."));
		audio.PlayBit("bit2");
		Assert.Equal("bit2", audio.audio.clip.name);
		Assert.True(audio.audio.isPlaying);
	}

	[Fact]
	public void ScreenFlashTakesTheColourAndFadesItOut(){
		var presses = StartGame();
		SpriteRenderer sprite = ScreenFlash.Get().GetComponent<SpriteRenderer>();
		ScreenFlash.Get().Flash(new Color(1f, 0f, 0f, 1f), 0.51f); // no frame lands on its end: Coserp goes past 1 and is clamped
		Program.Run(presses, Time.time + 0.2f);
		// The flash keeps the colour's red, green and blue and fades only its alpha, from 1 down
		// to 0.
		Assert.Equal(new Color(1f, 0f, 0f), new Color(sprite.color.r, sprite.color.g, sprite.color.b));
		Assert.InRange(sprite.color.a, 0.1f, 0.99f);
		Program.Run(presses, Time.time + 0.4f);
		Assert.Equal(0f, sprite.color.a);
	}

	[Fact]
	public void KeysBumpToTheBeatFlashAndSlide(){
		var presses = StartGame();
		Key key = KeyboardControl.Get().GetKey(0);
		GameObject big = new GameObject("big");
		big.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		big.AddComponent<BitScaling>();
		// BumpAll scales every BitScaling to 1.2 times its own scale, so 1 becomes 1.2 and 1.5
		// becomes 1.8. Within 0.4 seconds both are back to their starting scale.
		BitScaling.BumpAll();
		Assert.Equal(1.2f, key.transform.localScale.x);
		Assert.Equal(1.8f, big.transform.localScale.x, 3);
		Program.Run(presses, Time.time + 0.4f);
		Assert.Equal(1f, key.transform.localScale.x);
		Assert.Equal(1.5f, big.transform.localScale.x);

		// A true trigger tints the key green and a false one tints it red. After half a second it
		// is white again.
		key.Triggered(true);
		Assert.Equal(new Color(0.5f, 1f, 0.5f), key.GetComponent<SpriteRenderer>().color);
		key.Triggered(false);
		Assert.Equal(new Color(1f, 0.5f, 0.5f), key.GetComponent<SpriteRenderer>().color);
		Program.Run(presses, Time.time + 0.5f);
		Assert.Equal(Color.white, key.GetComponent<SpriteRenderer>().color);
		Assert.Equal(-4f, key.transform.position.y);

		key.Triggered(true);
		// While the key is deactivated it slides down to -8, four units below its place, and it
		// returns to -4 once it is activated again.
		key.activated = false;
		Program.Run(presses, Time.time + 0.6f);
		Assert.Equal(-8f, key.transform.position.y);
		key.activated = true;
		Program.Run(presses, Time.time + 0.5f);
		Assert.Equal(-4f, key.transform.position.y);
	}

	[Fact]
	public void KeyboardControlFindsItsKeysAndWarnsOfOthers(){
		StartGame();
		KeyboardControl keyboard = KeyboardControl.Get();
		// An index past the six keys returns null, and a key that is not in the table gives -1.
		// Each of these cases prints its own warning.
		Assert.Equal(5, keyboard.GetIndex(keyboard.GetKey(5)));
		Assert.Null(keyboard.GetKey(6));
		Assert.Single(Lines("warning Key with given index wasn't found!"));
		Assert.Equal(-1, keyboard.GetIndex(new GameObject("stray").AddComponent<Key>()));
		Assert.Single(Lines("warning Didn't find given key in table! Update it."));
	}

	[Fact]
	public void APieceThatLeavesTheViewIsDestroyed(){
		var presses = StartGame();
		var piece = new GameObject("piece");
		piece.AddComponent<SpriteRenderer>();
		piece.AddComponent<DestroyIfNotVisibleBehaviour>();
		Program.Run(presses, Time.time + 0.05f);
		Assert.True(piece != null);
		// x 7 lies outside the camera's view as this level sets it up, so the piece is destroyed
		// within a few frames.
		piece.transform.position = new Vector3(7f, 0f, 0f);
		Program.Run(presses, Time.time + 0.05f);
		Assert.True(piece == null);
	}

	[Fact]
	public void UtilsExtensionsAndSingletonDoTheirSums(){
		// 5 is halfway through 0 to 10, so it maps to halfway through 100 to 200, which is 150.
		Assert.Equal(150f, Utils.MapRange(0f, 10f, 100f, 200f, 5f));
		IList<int[]> list = new List<int[]> { new[] { 1, 2 } };
		// Clone copies each element array: the contents are equal, but the arrays are not the same
		// objects.
		IList<int[]> copy = list.Clone();
		Assert.Equal(list, copy);
		Assert.NotSame(list[0], copy[0]);
		Assert.Same(Singleton<List<int>>.Get(), Singleton<List<int>>.Get());
	}
}
