// The assets the scripts load with Resources.Load, built as prefabs (owner: PREFABS helper).
public static class Prefabs
{
    public static void Register() { }
}
