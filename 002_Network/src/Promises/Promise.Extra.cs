/*
 * Adds chaining to promises. Each Then overload creates a new Deferred, links it to this promise's
 * failure and cancellation, and returns it. On success, one overload hands the value and the new
 * Deferred to a resolver that settles it. The other builds a second promise and forwards that
 * promise's success, failure or cancellation. An exception thrown by the resolver or the factory
 * is logged and turns into a failure of the returned Deferred.
 */
using System;
using System.Collections.Generic;

namespace Promises
{
	public abstract class PromiseString : Promise
	{
		protected PromiseString()
			: base(){}		
	}

	public abstract class Promise<TSuccess> : Promise
	{
		#region Overrides

		public abstract Promise<TSuccess> OnSuccess(Action<TSuccess> _Callback);
		public abstract Promise<TSuccess> OnSuccess(IEnumerable<Action<TSuccess>> _Callbacks);
		public abstract Promise<TSuccess> OnResolved(IEnumerable<Action> _Callbacks);

		#endregion

		protected Promise()
			: base() {}

		/// <summary>
		/// On success, the returned Deferred is settled only by what _Resolver does with it, or by
		/// the exception handler if the resolver throws.
		/// </summary>
		public Deferred Then(Action<TSuccess, Deferred> _Resolver)
		{
			Deferred thenPromise = new Deferred();
			
			OnFail(s => thenPromise.Fail(s));
			OnCancel(s => thenPromise.Cancel(s));
			
			OnSuccess
			(
				s =>
				{
					try
					{
						_Resolver(s, thenPromise);
					}
					catch(Exception exc)
					{
						Print.Log(exc.ToString());
						if(exc.Message is string) { thenPromise.Fail(exc.Message); }
						else thenPromise.Fail();
					}
				}
			);

			return thenPromise;
		}

		public Deferred<TSuccess2> Then<TSuccess2>(Func<TSuccess, Promise<TSuccess2>> _ThenPromiseFactory)
		{
			Deferred<TSuccess2> sumPromise = new Deferred<TSuccess2>();

			OnFail(s => sumPromise.Fail(s));
			OnCancel(s => sumPromise.Cancel(s));
			OnSuccess
			(
				s =>
				{
					try
					{
						// The factory runs only after this promise succeeds.
						Promise<TSuccess2> thenPromise = _ThenPromiseFactory(s);
						
						thenPromise.OnFail(s2 => sumPromise.Fail(s2));
						thenPromise.OnCancel(s2 => sumPromise.Cancel(s2));
						thenPromise.OnSuccess(sumPromise.Success);
					}
					catch(Exception exc)
					{
						Print.Log(exc.ToString());
						if(exc.Message is string) { sumPromise.Fail(exc.Message); }
						else sumPromise.Fail();
					}
				});

			return sumPromise;
		}
	}

	public class Deferred : Deferred<object>
	{
		public Deferred() : base() {}
	}
}
