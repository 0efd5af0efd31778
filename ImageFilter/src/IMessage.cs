/*
 * Contract for showing a text message either briefly or for longer.
 */
namespace ImageFilter
{
    public interface IMessage
    {
        void ShortAlert(string message);
        void LongAlert(string message);
    }
}
