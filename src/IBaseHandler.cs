namespace SydaTia.Game
{
    /// <summary>
    /// A reward handler named in a table row, run with the row's amount.
    /// </summary>
    public interface IBaseHandler
    {
        void handler(int amount, params object[] param);
    }

    /// <summary>
    /// Base of the handlers made by class name.
    /// </summary>
    public class BasicHandler
    {
    }
}
