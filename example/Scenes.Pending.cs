// TEMPORARY: the online, race and result builders are written in their own files.
public static partial class Scenes
{
    static void RegisterOnline() { }
    static void RegisterResults() { }
}
