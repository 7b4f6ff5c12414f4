namespace SydaTia.Game
{
    /// <summary>
    /// Holder of the game's sprite sets; sprites are loaded by name through the ResLoader.
    /// </summary>
    public class SpritesHandler
    {
    }
}
