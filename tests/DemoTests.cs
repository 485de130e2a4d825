/*
 * Opens each DOTween demo scene through the host's command script and reads the transform values
 * that show prints, checking each component against an expected value with a tolerance of 0.2.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace tests
{
	// The DOTween demo scenes, opened with `load`, read with `show NAME`.
	public class DemoTests
	{
		static float[] Read(string screen, string what, int index)
		{
			// Takes the index-th "what (x, y, z)" match across the whole output, counted from 0 in
			// printing order, and parses it with the invariant culture so '.' is the decimal
			// point. Too few matches throws.
			Match m = Regex.Matches(screen, what + @" \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)")[index];
			return Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
		}

		static void Near(float[] expected, float[] actual)
		{
			for (int i = 0; i < 3; i++) Assert.InRange(actual[i], expected[i] - 0.2f, expected[i] + 0.2f);
		}

		[Fact]
		public void BasicsCubesMoveByTheOffsetAndBackAgainAndAgain()
		{
			string s = HostRun.Run(HostRun.NewData(), "load Basics; wait 0.9; show cubeA; show cubeB; wait 1; show cubeA; wait 1; show cubeA");
			// Indices 0 and 1 are cubeA and cubeB at 0.9 s, and 2 and 3 are cubeA after one and
			// two more seconds.
			Near(new[] { -3.5f, 2f, 0f }, Read(s, "position", 0));
			Near(new[] { -0.5f, 2f, 0f }, Read(s, "position", 1));
			Near(new[] { -1.5f, 0f, 0f }, Read(s, "position", 2));
			Near(new[] { -3.5f, 2f, 0f }, Read(s, "position", 3));
		}

		[Fact]
		public void SequenceMovesTurnsScalesForthAndBackFourTimesThenStops()
		{
			string s = HostRun.Run(HostRun.NewData(), "load Sequences; wait 0.9; show Cube; wait 1; show Cube; wait 2; show Cube; wait 2; show Cube; wait 3; show Cube");
			// Only y is checked at 0.9 s, and it must lie in 1.8 to 2.2.
			Assert.InRange(Read(s, "position", 0)[1], 1.8f, 2.2f);
			Near(new[] { 0f, 135f, 0f }, Read(s, "rotation", 0));
			Near(new[] { 4f, 2f, 0f }, Read(s, "position", 1));
			Near(new[] { 1f, 0.2f, 1f }, Read(s, "scale", 1));
			Near(new[] { 0f, 0f, 0f }, Read(s, "position", 2));
			Near(new[] { 4f, 2f, 0f }, Read(s, "position", 3));
			Near(new[] { 0f, 0f, 0f }, Read(s, "position", 4));
			Near(new[] { 1f, 1f, 1f }, Read(s, "scale", 4));
		}
	}
}
