// The console host that plays Unity's part for the game's scripts.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
