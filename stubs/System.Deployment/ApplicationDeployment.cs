// Stand-in for System.Deployment (ClickOnce): Mono's System.Deployment.dll has no
// ApplicationDeployment. Nothing here is ClickOnce-deployed, so IsNetworkDeployed is false.
using System;

namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        public static bool IsNetworkDeployed => false;

        public static ApplicationDeployment CurrentDeployment => throw new InvalidOperationException("The application is not network deployed.");

        public Version CurrentVersion { get; private set; }
    }
}
