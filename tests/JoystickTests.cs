/*
 * Checks the four joystick kinds by calling their pointer handlers directly with screen positions.
 * It then reads back their axes and the position and visibility of their bases, and measures how
 * far the example body moves while the variable joystick is held.
 */
using UnityEngine;
using Xunit;

/// <summary>Joystick scene: the four on-screen joysticks and the example body.</summary>
public class JoystickTests
{
    readonly Game game = new Game("Joystick");

    public JoystickTests() { game.Run("wait 0.05"); } // Start hides the floating and dynamic bases

    /// <summary>
    /// Child 0 of each joystick is taken as its base, the rect whose visibility and
    /// anchoredPosition the assertions check.
    /// </summary>
    static RectTransform Base<T>() where T : Joystick => (RectTransform)Game.Find<T>().transform.GetChild(0);
    /// <summary>
    /// A touch is a pointer-down followed by a drag, each given as an x,y screen position to the
    /// call command.
    /// </summary>
    void Touch(string stick, string down, string drag) { game.Run($"call {stick}.OnPointerDown {down}", $"call {stick}.OnDrag {drag}"); }

    [Fact]
    public void Joysticks_DragGivesAxesBasesAppearAndTheBodyMoves()
    {
        Touch("VariableJoystick", "200,200", "300,200");
        Assert.Equal(1, Game.Find<VariableJoystick>().Horizontal);
        game.Run("wait 0.5");
        Assert.True(Game.Find<JoystickPlayerExample>().transform.position.x > 0.5f);
        game.Run("call VariableJoystick.OnPointerUp 300,200");
        Assert.Equal(0, Game.Find<VariableJoystick>().Horizontal);

        Assert.False(Base<FloatingJoystick>().gameObject.activeSelf);
        game.Run("call FloatingJoystick.OnPointerDown 700,300");
        Assert.True(Base<FloatingJoystick>().gameObject.activeSelf);
        Assert.Equal(new Vector2(700, 300), Base<FloatingJoystick>().anchoredPosition);
        game.Run("call FloatingJoystick.OnPointerUp 700,300");
        Assert.False(Base<FloatingJoystick>().gameObject.activeSelf);

        Touch("DynamicJoystick", "1000,500", "1300,500"); // 3 radii out: the base follows 2
        Assert.Equal(new Vector2(1200, 500), Base<DynamicJoystick>().anchoredPosition);
        Assert.Equal(1, Game.Find<DynamicJoystick>().Horizontal);

        // A drag of 200 pixels straight down goes past the radius, so Vertical clamps to -1 while
        // the fixed base stays where it was placed.
        Touch("FixedJoystick", "1720,200", "1720,0");
        Assert.Equal(-1, Game.Find<FixedJoystick>().Vertical);
        Assert.Equal(new Vector2(1720, 200), Base<FixedJoystick>().anchoredPosition);
    }

    [Fact]
    public void Joysticks_OnlyTheDynamicBaseFollowsAndOnlyPastItsThreshold()
    {
        // A 50 pixel drag is half the 100 pixel radius implied above (300 pixels being 3 radii),
        // so Horizontal reads 0.5 and the base does not move.
        Touch("DynamicJoystick", "1000,500", "1050,500");
        Assert.Equal(new Vector2(1000, 500), Base<DynamicJoystick>().anchoredPosition);
        Assert.Equal(0.5f, Game.Find<DynamicJoystick>().Horizontal, 3);
        // The floating base never follows: a 300 pixel drag only pushes Horizontal to 1.
        Touch("FloatingJoystick", "700,300", "1000,300");
        Assert.Equal(new Vector2(700, 300), Base<FloatingJoystick>().anchoredPosition);
        Assert.Equal(1, Game.Find<FloatingJoystick>().Horizontal);
    }
}
