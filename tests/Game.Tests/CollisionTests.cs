using Engine;
using Xunit;

public class CollisionTests
{
	[Fact]
	public void RectanglesCollideOnlyWhenTheyOverlap()
	{
		Assert.True(Collision.RectanglesCollide(0, 0, 10, 10, 9, 9, 10, 10));
		// Rectangles that only share an edge do not touch.
		Assert.False(Collision.RectanglesCollide(0, 0, 10, 10, 10, 0, 10, 10));
		Assert.False(Collision.RectanglesCollide(0.0, 0.0, 10.0, 10.0, 0.0, 10.0, 10.0, 10.0));
	}
}
