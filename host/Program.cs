// The start: does the engine's part (scene table, project container, player loop) and no more.
// Empty for now: the start issue fills it.
namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
