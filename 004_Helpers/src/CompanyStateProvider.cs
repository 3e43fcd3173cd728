using CLRHMF;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using Prism.Events;

/// <summary>
/// Tells managed code when a company is opened or closed, from the company state the native
/// application publishes.
/// </summary>
public class CompanyStateProvider : ICompanyStateProvider
{
	public event CompanyStateChangedHandler CompanyStateChanged;

	public CompanyStateProvider(IEventAggregator eventAggregator)
	{
		eventAggregator.GetEvent<CompanyStateChangedEvent>().Subscribe(OnCompanyStateChanged, ThreadOption.PublisherThread, true);
	}

	private void OnCompanyStateChanged(CompanyStateChange status)
	{
		CompanyStateChanged?.Invoke(status == CompanyStateChange.Opened, SqlServerType.Any);
	}
}
