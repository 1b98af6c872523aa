/*
 * Contract for loading an object from a file and saving one to a file by path.
 */
namespace GaldeDex.Services
{
    public interface IAfxXmlService
    {
        object LoadFromFile(string filePath);
        void SaveToFile(object model, string filePath);
    }
}
