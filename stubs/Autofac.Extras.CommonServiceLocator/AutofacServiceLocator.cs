// Stand-in for Autofac.Extras.CommonServiceLocator: serves CommonServiceLocator lookups (plain and keyed) from an Autofac container.
using System.Collections;
using global::CommonServiceLocator;

namespace Autofac.Extras.CommonServiceLocator;

/// <summary>
/// Answers service-locator lookups from an Autofac context; a given key selects keyed
/// registrations.
/// </summary>
public class AutofacServiceLocator : ServiceLocatorImplBase
{
	private readonly IComponentContext _container;

	public AutofacServiceLocator(IComponentContext container)
	{
		_container = container ?? throw new ArgumentNullException(nameof(container));
	}

	protected override object DoGetInstance(Type serviceType, string key)
		=> key == null ? _container.Resolve(serviceType) : _container.ResolveKeyed(key, serviceType);

	protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
		=> ((IEnumerable)_container.Resolve(typeof(IEnumerable<>).MakeGenericType(serviceType))).Cast<object>();
}
