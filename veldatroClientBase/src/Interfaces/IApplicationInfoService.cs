/*
 * Abstraction that returns the application's path as a string.
 */
namespace veldatroClientBase.Interfaces
{
    public interface IApplicationInfoService
    {
        string GetApplicationPath();
    }
}
