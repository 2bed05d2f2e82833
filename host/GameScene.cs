// The Game scene. The world part and the UI part are built by their own files.
public static class GameScene
{
    public static void Build()
    {
        GameWorld.Build();
        GameUi.Build();
    }
}
