/*
 * Registers the shared client services in a dependency injection container and reads a test flag
 * from configuration. RegisterBaseServices loads the Aspose licenses before adding the services,
 * and each later resolution then uses these registrations.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using veldatroClientBase.Services;
using veldatroClientBase.Interfaces;

namespace solsaRo
{
    public static class ConfigurationExtensions
    {
        public static IServiceCollection RegisterBaseServices(this IServiceCollection serviceCollection)
        {
            // The Email and Pdf licenses are set separately from the same license file, and this
            // happens on every call.
            Aspose.Email.License license = new Aspose.Email.License();
            license.SetLicense("Aspose.Total.lic");

            Aspose.Pdf.License license1 = new Aspose.Pdf.License();
            license1.SetLicense("Aspose.Total.lic");


            // Every service is a single shared instance except TaskRunService, which is created
            // anew on each resolution.
            return serviceCollection.AddSingleton<ExceptionService>()
                                    .AddSingleton<PfadUeberwachungService>()
                                    .AddSingleton<RestService>()
                                    .AddSingleton<TempService>()
                                    .AddSingleton<VerbindungService>()
                                    .AddSingleton<WebSocketService>()
                                    .AddTransient<TaskRunService>();
        }
        public static Boolean IsTest(this IConfiguration configuration)
        {
             // Returns false when the "Test" key is absent.
             return configuration.GetValue<Boolean>("Test",false);

        }
    }
}
