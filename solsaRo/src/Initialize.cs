/*
 * Builds a process-wide service provider from configuration and service registrations, then
 * resolves services from it through static accessors. CreateServiceProvider must run once before
 * GetService or GetServices, because the provider is stored in a static field that is null until
 * then.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Security.Cryptography;
using veldatroClientBase.Interfaces;
using solsaRo.Services;

namespace solsaRo
{
    public static class Initialize
    {
        /// <summary>
        /// Set only by CreateServiceProvider.
        /// </summary>
        private static ServiceProvider _Provider;

        public static void CreateServiceProvider(string[] args)
        {
            // The JSON file is optional, and command-line arguments are added after it, so a key
            // given as "--Test true" overrides the same key in appsettings.json.
            var Configuration = new ConfigurationBuilder()
                                .AddJsonFile("appsettings.json", true)
                                .AddCommandLine(args)
                                .Build();

            var services = new ServiceCollection();

            services.AddSingleton<IConfiguration>(Configuration);

            // Base services are registered before this application's services.
            services.RegisterBaseServices();
            RegisterServices(services);
            _Provider = services.BuildServiceProvider();
        }
        public static void RegisterServices(IServiceCollection collection)
        {
            // Both handlers are registered under ITaskHandler. GetServices<ITaskHandler> returns
            // both in this order, and GetService<ITaskHandler> returns the last one,
            // AufgabeService.
            collection.AddSingleton<ITaskHandler, OutlookService>();
            collection.AddSingleton<ITaskHandler, AufgabeService>();
            collection.AddSingleton<IEinstellungService, EinstellungService>();
            collection.AddSingleton<IApplicationInfoService, ApplicationInfoService>();
            collection.AddSingleton<IExceptionDialogService, ExceptionDialogService>();
            collection.AddSingleton<CTIService>();
            collection.AddSingleton<MainForm>();
            // Each resolution of a transient form or service creates a new instance.
            collection.AddTransient<TestEMailForm>();
            collection.AddTransient<TestTerminForm>();
            collection.AddTransient<TestDruckenForm>();
            collection.AddTransient<DokumentDragDropService>();
        }
        public static T GetService<T>()
        {
            // Returns null when T is not registered.
            return _Provider.GetService<T>();
        }
        public static IEnumerable<T> GetServices<T>()
        {
            return _Provider.GetServices<T>();
        }
    }
}
