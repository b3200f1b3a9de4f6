/*
 * Registers the scoped TimeSpan query parameter patcher that the grid analyzer-and-patcher takes
 * in its constructor.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Selravik.Core.DevExpress.Services.QueryParameterPatcher;

internal static class ServiceRegistration
{
    public static IServiceCollection AddQueryParameterPatchers(this IServiceCollection services)
    {
        services.AddScoped<IQueryParameterPatcher<TimeSpan>, TimeSpanQueryParameterPatcher>();
        return services;
    }
}
