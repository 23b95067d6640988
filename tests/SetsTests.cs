/*
 * Checks the Sets helpers on two three-bit sets: element count, equality and intersection, then
 * that Subtract clears in a each bit set in b while b stays unchanged.
 */
using System.Collections;
using System.Linq;
using at.quaralio.cyveto.Coco;
using Xunit;

public class SetsTests
{
	[Fact]
	public void SetRules ()
	{
		BitArray a = new BitArray (new[] { true, false, true }), b = new BitArray (new[] { true, true, false });
		Assert.Equal (2, Sets.Elements (a));
		Assert.True (Sets.Equals (a, (BitArray) a.Clone ()));
		Assert.False (Sets.Equals (a, b));
		Assert.True (Sets.Intersect (a, b));
		Assert.False (Sets.Intersect (a, new BitArray (3)));
		Sets.Subtract (a, b);
		Assert.Equal (new[] { false, false, true }, a.Cast<bool> ());
		Assert.Equal (new[] { true, true, false }, b.Cast<bool> ());
	}
}
