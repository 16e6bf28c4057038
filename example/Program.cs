// The host's part: starts the game the way Unity would load its first scene (filled in as the engine stand-in lands).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
