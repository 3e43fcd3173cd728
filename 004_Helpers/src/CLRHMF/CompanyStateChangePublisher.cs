using Prism.Events;

namespace CLRHMF
{
	/// <summary>
	/// Publishes the company state the native application reports on the program's event
	/// aggregator.
	/// </summary>
	public class CompanyStateChangePublisher
	{
		private readonly IEventAggregator _eventAggregator;

		public CompanyStateChangePublisher(IEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
		}

		public void Publish(CompanyStateChange status)
		{
			_eventAggregator.GetEvent<CompanyStateChangedEvent>().Publish(status);
		}
	}
}
