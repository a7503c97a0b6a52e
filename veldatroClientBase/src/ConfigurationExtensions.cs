/*
 * Registers the program's shared services and reads its test flag. RegisterBaseServices first
 * loads the Aspose.Email and Aspose.Pdf licenses from one license file, then adds six services as
 * singletons and TaskRunService as transient. It returns the same collection, so calls can be
 * chained.
 */
using veldatroClientBase.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Aspose.Email;
using Aspose.Pdf;

namespace veldatroClientBase
{
    public static class ConfigurationExtensions
    {
        public static IServiceCollection RegisterBaseServices(this IServiceCollection serviceCollection)
        {
            //Lizenden freischalten
            var asposeEmailLicense = new Aspose.Email.License();
            asposeEmailLicense.SetLicense("Aspose.Total.lic");
            
            var asposePdfLicense = new Aspose.Pdf.License();
            asposePdfLicense.SetLicense("Aspose.Total.lic");

            // The singletons share one instance per container, so the file queue in
            // PfadUeberwachungService is shared. TaskRunService is created anew on each resolve.
            return serviceCollection
                .AddSingleton<ExceptionService>()
                .AddSingleton<PfadUeberwachungService>()
                .AddSingleton<RestService>()
                .AddSingleton<TempService>()
                .AddSingleton<VerbindungService>()
                .AddSingleton<WebSocketService>()
                .AddTransient<TaskRunService>()
                ;
        }

        public static bool IsTest(this IConfiguration configuration)
        {
            // A missing or empty Test key yields false.
            return configuration.GetValue<bool>("Test", false);
        }
    }
}
