/*
 * Plays the example level through Example.Play, which returns one status line per step, and checks
 * the timer, rescued bobs, info text, player and gate positions and the loaded level from the
 * first line to the ninth.
 */
using System.Collections.Generic;
using Xunit;

public class StartTests : Scene {
	[Fact]
	public void ExampleLevelPlaysThroughToCongratulationsAndLevel2 () {
		List<string> lines = Example.Play();
		Assert.Matches("time 99, bobs 0/1, info -, player \\([1-9]", lines[0]);
		Assert.Contains("info \"There are Bobs to be rescued!\"", lines[1]);
		Assert.Contains("bobs 1/1, info \"Bob rescued!\"", lines[2]);
		Assert.Contains("info \"Required item: Key\"", lines[3]);
		Assert.Contains("info \"Got item: Key\"", lines[4]);
		Assert.Contains("info \"Used item: Key\", player (6.0, 0.0, 0.0), gate (8.0, 0.0, 0.0), level Level1", lines[5]);
		Assert.Contains("gate (8.0, 3.0, 0.0), level Level1", lines[6]);
		Assert.Contains("time 93, bobs 1/1, info \"Congratulations!\"", lines[7]);
		Assert.EndsWith("level Level2", lines[8]);
	}
}
