/*
 * Tests run whole games. Each one registers melody files from a Melodies folder beside the test
 * binary, loads the game level, runs frames with scripted presses and checks the log that the
 * engine prints. The constructor resets the engine and redirects Console.Out into a buffer, and
 * Dispose restores it. Each test therefore reads only its own output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's jobs, through the levels as the example builds them, run as it runs them, read from what it prints.
public partial class GameTests : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public GameTests(){
		Engine.Reset();
		Console.SetOut(output);
	}

	public void Dispose() { Console.SetOut(console); }

	/// <summary>
	/// Start registers the melodies and loads the level but runs no frame. It returns the parsed
	/// presses for the test to pass to Program.Run.
	/// </summary>
	static List<KeyValuePair<float, KeyCode>> Start(string presses, params string[] melodies){
		Program.Register(melodies.Select(m => Path.Combine(AppContext.BaseDirectory, "Melodies", m + ".json")).ToArray());
		Application.LoadLevel("game");
		return Program.ReadPresses(new StringReader(presses));
	}

	/// <summary>
	/// Lines matches by substring against everything printed so far in the test.
	/// </summary>
	string[] Lines(string containing) { return output.ToString().Split('\n').Where(l => l.Contains(containing)).ToArray(); }

	/// <summary>
	/// TimeOf expects exactly one matching line, which starts with the time in brackets. For
	/// example, "[11.28] play hit ..." gives 11.28. Single throws when there is no matching line or
	/// more than one.
	/// </summary>
	float TimeOf(string containing){
		string line = Lines(containing).Single();
		return float.Parse(line.Substring(1, line.IndexOf(']') - 1), CultureInfo.InvariantCulture);
	}

	[Fact]
	public void AMelodyPlaysItsRiffsAndTheGameIsWon(){
		var presses = Start("11.28 A\n12.68 A", "first");
		Program.Run(presses, 10.9f);
		Assert.Single(Lines("play bit "));
		foreach (string label in new[] { "| GET READY", "| 3", "| 2", "| 1" }) {
			Assert.Single(Lines(label));
		}
		Assert.Equal(3, Lines("instantiate pinata(Clone)").Length);
		foreach (string x in new[] { "-5", "-3", "-1" }) {
			Assert.Single(Lines("instantiate pinata(Clone) at (" + x + ".00, -4.00)"));
		}
		var pinata = (PinataControl)UnityEngine.Object.FindObjectOfType(typeof(PinataControl));
		// A y above -4 means the spawned pinata has moved up from the row of keys.
		Assert.True(pinata.transform.position.y > -4f);

		Program.Run(presses, 30f);
		Assert.Equal("gamesuccess", Application.loadedLevelName);
		Assert.Single(Lines("gui YOU WON"));
		Assert.Empty(Lines("gamefailed"));
	}

	[Fact]
	public void AHitBurstsTheLitPinataAndAMissPlaysTheFailSound(){
		var presses = Start("11.28 A\n11.5 D", "first");
		Program.Run(presses, 11.3f);
		foreach (string line in new[] { "play hit ", "play do ", "instantiate candies 0(Clone)", "destroy pinata(Clone)" }) {
			Assert.Single(Lines("[11.28] " + line));
		}
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(DestroyIfNotVisibleBehaviour)));
		Assert.InRange(BatControl.Get().bats[0].position.y, 2f, 2.2f);
		Assert.True(FatsoGenerator.Get().fatsos[0].transform.position.y > -1.5f);

		Program.Run(presses, 11.6f);
		Assert.Single(Lines("play mif"));
	}

	[Fact]
	public void ARiffThatChangesTheKeysSoundsChangesWhatTheNextHitPlays(){
		Program.Run(Start("11.28 A\n12.68 A\n17.92 A", "first", "second"), 18f);
		Assert.Equal(2, Lines("play do ").Length);
		Assert.Single(Lines("play la "));
	}

	[Fact]
	public void TheNextMelodysBitAndTheWinComeAtTheTimesThatLoadMelodyComputes(){
		Program.Run(Start("11.28 A\n12.68 A\n17.92 A", "first", "second"), 30f);
		// At 85 beats a minute, 14 beats take 14 * 60 / 85 ≈ 9.88 seconds after the first bit.
		float firstEnd = TimeOf("play bit ") + (6 + 8) * 60f / 85f; // the count-in, then the first melody's 8 riffs
		// The window from -0.01 to 0.03 allows for the clock moving in whole frames of about 0.017
		// seconds.
		Assert.InRange(TimeOf("play bit2 ") - (firstEnd + 60f / 120f), -0.01f, 0.03f);
		// The second melody's 8 beats at 120 take 4 seconds, and the win comes 2 seconds after
		// that.
		Assert.InRange(TimeOf("level gamesuccess") - (firstEnd + 8 * 60f / 120f + 2f), -0.01f, 0.03f);
	}

	[Fact]
	public void PinatasLeftAloneSquashThenKillTheKidsAndTheGameIsLost(){
		var presses = Start("", "first");
		Program.Run(presses, 11.7f);
		FatsoMovement fatso = FatsoGenerator.Get().fatsos[0];
		Assert.Equal(3, Lines("volume 0.30 pitch 0.75").Length);
		Assert.True(fatso.transform.localScale.y < 0.5f);

		Program.Run(presses, 13.6f);
		Assert.Single(Lines("destroy fatso 0"));
		// Unity's == reports a destroyed object as null even though the C# reference is still
		// held.
		Assert.True(fatso == null);

		Program.Run(presses, 20f);
		Assert.Equal("gamefailed", Application.loadedLevelName);
		Assert.Single(Lines("gui YOU LOST"));
	}
}
