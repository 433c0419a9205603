/*
 * Defines camera, game and ship states; ShipStates.Count equals its three real states.
 */
namespace Asteroids
{
    public enum Cameras
    {
        Main
    };

    public enum GameStates
    {
        WaitingToStart,
        Playing,
        GameOver,
    }

    public enum ShipStates
    {
        Moving,
        Dead,
        WaitingToStart,
        Count
    }
}
