public static partial class Scenes
{
    static void Menu() { }
    static void Loading() { }
}
