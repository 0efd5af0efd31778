/*
 * Contract for an awaitable share action that takes a title, message and file path.
 */
using System.Threading.Tasks;

namespace ImageFilter
{
    public interface IShare
    {
        Task Show(string title, string message, string filePath);
    }

}
