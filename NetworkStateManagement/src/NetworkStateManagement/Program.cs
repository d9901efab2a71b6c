/*
 * Creates the game, runs its loop until exit and disposes it.
 */
namespace NetworkStateManagement
{
    static class Program
    {
        static void Main()
        {
            using (NetworkStateManagementGame game = new NetworkStateManagementGame())
            {
                game.Run();
            }
        }
    }
}
