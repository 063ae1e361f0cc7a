public static partial class Scenes
{
    static void Farm() { }
    static void Joystick() { }
}
