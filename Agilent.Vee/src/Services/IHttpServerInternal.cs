using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
	/// <summary>
	/// Defines the C# internal interface of the HTTP server.
	/// </summary>
	public interface IHttpServerInternal
	{
		void RaiseStartedEvent();
		void RaiseStoppedEvent();
		void RaiseErrorOccurredEvent();
		/// <summary>
		/// The event args are passed straight through to the listeners.
		/// </summary>
		void RaiseProcessingWebRequestEvent( HttpProcessingWebRequestEventArgs ea );
		void RaiseProcessingViewRequestEvent( HttpProcessingViewRequestEventArgs ea );
		void RaiseProcessedViewRequestEvent();
	}
}
