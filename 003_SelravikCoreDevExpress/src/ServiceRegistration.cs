/*
 * Registers the DevExpress grid services as scoped: the loader facade, the analyzer-and-patcher
 * class under both of its interfaces, and the query parameter patchers that class needs. Each
 * interface is registered separately, so a scope that resolves both gets two instances.
 */
using Microsoft.Extensions.DependencyInjection;
using Selravik.Core.DevExpress.Services;
using Selravik.Core.DevExpress.Services.QueryParameterPatcher;

namespace Selravik.Core.DevExpress;

public static class ServiceRegistration
{
    public static IServiceCollection AddDevExpressServices(this IServiceCollection services)
    {
        services.AddScoped<IDxDataSourceLoaderFacade, DxDataSourceLoaderFacade>()
            .AddScoped<IDxDataGridSourceAnalyzer, DxDataGridDataSourceAnalyzerAndPatcher>()
            .AddScoped<IDxDataGridDataSourcePatcher, DxDataGridDataSourceAnalyzerAndPatcher>();
        services.AddQueryParameterPatchers();
        return services;
    }
}
