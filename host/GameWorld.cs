// The Game scene's world: camera, map, areas, truck root, assets (owner: GAME-WORLD helper).
public static class GameWorld
{
    public static void Build() { }
}
