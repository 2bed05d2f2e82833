// The Game scene's UI tree and its buttons' persistent listeners (owner: GAME-UI helper).
public static class GameUi
{
    public static void Build() { }
}
