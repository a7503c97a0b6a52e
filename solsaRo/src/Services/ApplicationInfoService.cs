using System.Reflection;
using veldatroClientBase.Interfaces;

namespace solsaRo.Services
{
    /// <summary>
    /// Gives the path of the running program.
    /// </summary>
    public class ApplicationInfoService : IApplicationInfoService
    {
        public string GetApplicationPath()
        {
            return Assembly.GetEntryAssembly().Location;
        }
    }
}
