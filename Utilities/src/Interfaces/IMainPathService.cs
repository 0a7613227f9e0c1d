/*
 * Gets and sets the main folder path as plain text.
 */
namespace Utilities.Interfaces;

public interface IMainPathService
{
    string Get();
    void Set(string path);
}
