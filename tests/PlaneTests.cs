/*
 * Checks the plane's flight in a freshly loaded "Level" scene: motion along the nose, speed
 * settling, the effect of each input axis, levelling when input stops, the height and range
 * limits, and Escape returning to the main menu.
 */
using UnityEngine;
using Xunit;

public class PlaneTests
{
	BiPlaneControl plane;

	public PlaneTests()
	{
		Game.Load("Level");
		plane = BiPlaneControl.instance;
	}

	[Fact]
	public void ThePlaneFliesAlongItsNoseAndItsSpeedSettlesAtMaxForwardAcceleration()
	{
		Game.Run(20, "Horizontal2");
		Vector3 nose = plane.transform.forward, from = plane.transform.position;
		Game.Run(1);
		// A dot product above 0.999 between the one-step displacement and the nose means the plane
		// moved almost exactly along its nose.
		Assert.True(Vector3.Dot((plane.transform.position - from).normalized, nose) > 0.999f);

		Game.Run(600);
		// After 600 steps the speed may overshoot the maximum by at most one fixed step of
		// acceleration.
		Assert.InRange(plane.forwardSpeed, plane.maxForwardAcceleration, plane.maxForwardAcceleration + plane.accelerationDelta * Time.fixedDeltaTime);
	}

	[Fact]
	public void VerticalPitchesHorizontalRollsHorizontal2TurnsAndEasingLevelsThePlane()
	{
		Game.Run(5, "Vertical");
		Assert.True(plane.transform.forward.y < -0.3f);
		Game.Run(5, "Horizontal");
		Assert.True(plane.transform.up.x > 0.2f);
		Vector3 heading = plane.transform.forward;
		Game.Run(5, "Horizontal2");
		Assert.True(Vector3.Angle(heading, plane.transform.forward) > 9);

		// After 100 steps without input the nose is level and the up vector vertical, both to
		// three decimals.
		Game.Run(100);
		Assert.Equal(0, plane.transform.forward.y, 3);
		Assert.Equal(1, plane.transform.up.y, 3);
	}

	[Fact]
	public void ThePlaneStaysBelowMaxHeightAndWithinRangeAndEscapeLoadsTheMainMenu()
	{
		// A position of 500 is clamped to maxHeight within one step.
		plane.transform.position = new Vector3(0, 500, 0);
		Game.Run(1);
		Assert.Equal(plane.maxHeight, plane.transform.position.y);

		// At 2000 along x, one step pulls the plane back to maximumrange, measured as horizontal
		// distance from the origin.
		plane.transform.position = new Vector3(2000, 50, 0);
		Game.Run(1);
		Assert.Equal(plane.maximumrange, new Vector3(plane.transform.position.x, 0, plane.transform.position.z).magnitude, 2);

		Game.Press(KeyCode.Escape);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
