/*
 * Unit checks of data helpers, each test building its input inline and asserting the values it
 * expects back: a fixed-size history buffer, spline interpolation, level-based growth, skill
 * import from binary records and from a tab-separated table, and arena SP points with
 * interpolation and clamping. No engine frames or server are needed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void HistoryBufferKeepsTheLastSizeElements()
	{
		// Five values go into a buffer of size 3, so only 3, 4 and 5 are left: Head is the oldest
		// kept (3), Tail the newest (5), and index 1 is the middle one (4).
		HistoryBuffer<int> buffer = new HistoryBuffer<int>(3);
		for (int i = 1; i <= 5; i++) buffer.Add(i);
		Assert.Equal(3, buffer.Count());
		Assert.Equal(3, buffer.Head());
		Assert.Equal(5, buffer.Tail());
		Assert.Equal(4, buffer[1]);
	}

	[Fact]
	public void BSplineInterpolatesBetweenItsControlPoints()
	{
		// One control point gives that point back wherever it is asked for; three points on the x
		// axis at 0, 10 and 20 give the middle x, 10, for the arguments 5 and 10.
		BSpline single = new BSpline(new List<Vector2> { new Vector2(2f, 3f) });
		Vector2 p = single.Interpolate(3, 10);
		Assert.Equal(2f, p.x, 3);
		Assert.Equal(3f, p.y, 3);
		BSpline line = new BSpline(new List<Vector2> { new Vector2(0f, 0f), new Vector2(10f, 0f), new Vector2(20f, 0f) });
		Assert.Equal(10f, line.Interpolate(5, 10).x, 3);
	}

	[Fact]
	public void ExponentGrowsFromStartToEndOverTheLevels()
	{
		// Same start, end and level count for both; the fourth argument is 0 here and 64 below,
		// and the asserts show the 64 curve giving less than the straight one at level 5, while
		// level 200 still gives the end value 100.
		Exponent linear = new Exponent(1, 100, 10, 0, 1, 1, false);
		Assert.Equal(1, linear.GetValue(1));
		Assert.Equal(44, linear.GetValue(5));
		Assert.Equal(100, linear.GetValue(200));
		Exponent curved = new Exponent(1, 100, 10, 64, 1, 1, false);
		Assert.True(curved.GetValue(5) < linear.GetValue(5));
	}

	/// <summary>
	/// One record as the test lays it out: a four-byte id, a zero-terminated name, six bytes and a
	/// zero, a four-byte int, a zero-terminated script, a zero, a four-byte circle id and four zero
	/// bytes.
	/// </summary>
	static byte[] SkillRecord(uint id, string name)
	{
		List<byte> b = new List<byte>();
		b.AddRange(System.BitConverter.GetBytes(id));
		b.AddRange(Encoding.UTF8.GetBytes(name)); b.Add(0);
		b.AddRange(new byte[] { 1, 2, 3, 0xFE, 4, 5 });
		b.Add(0);
		b.AddRange(System.BitConverter.GetBytes(-7));
		b.AddRange(Encoding.UTF8.GetBytes("script")); b.Add(0);
		b.Add(0);
		b.AddRange(System.BitConverter.GetBytes(9u));
		for (int i = 0; i < 4; i++) b.Add(0);
		return b.ToArray();
	}

	[Fact]
	public void SkillListImportsBinaryRecords()
	{
		// Two records back to back: the import has to find where the first ends to read the second
		// name.
		List<byte> data = new List<byte>(SkillRecord(11, "Fire"));
		data.AddRange(SkillRecord(12, "Ice"));
		List<Skill> skills = SkillList.Import(data.ToArray());
		Assert.Equal(2, skills.Count);
		Assert.Equal(11u, skills[0].id);
		Assert.Equal("Fire", skills[0].nameJP);
		Assert.Equal(-2, skills[0].turn);
		Assert.Equal(-7, skills[0].skillBoneId);
		Assert.Equal("script", skills[0].script);
		Assert.Equal(9u, skills[0].circleId);
		Assert.Equal("Ice", skills[1].nameJP);
	}

	[Fact]
	public void SkillListImportFromTableSkipsDuplicateIds()
	{
		List<string> errors = new List<string>();
		// The table has a header row, a blank line and one CRLF row; the second row with id 1 is
		// dropped in favour of the first and leaves one error.
		List<Skill> skills = SkillList.Import("id\tnameJP\trange1\n1\tFire\t3\n\n1\tIce\t2\r\n2\tWind\t1\n", ref errors);
		Assert.Equal(2, skills.Count);
		Assert.Equal("Fire", skills[0].nameJP);
		Assert.Equal(3, skills[0].range1);
		Assert.Equal("Wind", skills[1].nameJP);
		Assert.Single(errors);
	}

	[Fact]
	public void ArenaSpPointArrangeInterpolatesSecondsAndClampsItsPoints()
	{
		ArenaSpPointArrange arrange = new ArenaSpPointArrange();
		int[,] points = { { 0, 30 }, { 100, 20 }, { 200, 10 } };
		for (int i = 0; i < 3; i++) { arrange[i].RSP = points[i, 0]; arrange[i].Sec = points[i, 1]; }
		// RSP 50 is halfway between the points at 0 and 100, so the seconds fall halfway from 30
		// to 20, giving 25; values below the first point or past the last give that end point's
		// seconds.
		Assert.Equal(25, arrange.GetSecond(50));
		Assert.Equal(30, arrange.GetSecond(-5));
		Assert.Equal(10, arrange.GetSecond(300));

		// These changes break the order of the points before Clamp runs, and the asserts give the
		// values Clamp leaves.
		arrange[0].RSP = 50; arrange[1].RSP = 40; arrange[2].Sec = 200;
		arrange.Clamp();
		Assert.Equal(51, arrange[1].RSP);
		Assert.Equal(99, arrange[2].Sec);
		Assert.Equal(100, arrange[1].Sec);
	}
}
