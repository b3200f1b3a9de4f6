/*
 * Registers one singleton OrganizationEncryptionService without an organization id, built from the
 * registered IEncryptionService, and exposes it under three interfaces.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Selravik.Core.Services
{
    public static class ServiceRegistration
    {
        public static void AddEncryptionServices(this IServiceCollection services)
        {
            services.AddSingleton(x => new OrganizationEncryptionService(x.GetRequiredService<IEncryptionService>()));
            // Each interface resolves the concrete singleton, so all four registrations share one
            // instance.
            services.AddSingleton<IOrganizationEncryptionService>(x => x.GetRequiredService<OrganizationEncryptionService>());
            services.AddSingleton<IOrganizationEncryptor>(x => x.GetRequiredService<OrganizationEncryptionService>());
            services.AddSingleton<IOrganizationDecryptor>(x => x.GetRequiredService<OrganizationEncryptionService>());
        }
    }
}
