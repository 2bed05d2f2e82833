// The Welcome (menu) scene (owner: HOST-CORE helper).
public static class WelcomeScene
{
    public static void Build() { }
}
