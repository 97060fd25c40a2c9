// Stand-in of the Muneris SDK's takeovers (video and other ads): none is ever available, so every request fails.
using System;

namespace Muneris.Takeover
{
	public interface ITakeoverCallback : IMunerisCallback
	{
		void OnTakeoverRequestStart(TakeoverEvent takeoverEvent);
		void OnTakeoverLoaded(TakeoverEvent takeoverEvent);
		void OnTakeoverDismiss(TakeoverEvent takeoverEvent);
		void OnTakeoverFail(TakeoverEvent takeoverEvent, TakeoverException exception);
		void OnTakeoveRequestEnd(TakeoverEvent takeoverEvent);
	}

	public class TakeoverEvent
	{
		public string Event;

		public TakeoverEvent(string eventName)
		{
			Event = eventName;
		}
	}

	public class TakeoverException : Exception
	{
		public TakeoverException(string message) : base(message)
		{
		}
	}
}
