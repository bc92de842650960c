/*
 * Runs a callback once after a delay given in seconds, unless cancelled first. The timer is its
 * own cancellation source, so Dispose cancels the pending wait and the callback is then skipped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VallaNia.MultiPlatform.Common
{
	internal delegate void TimerCallback( object state );
	internal sealed class PclTimer : CancellationTokenSource, IDisposable
	{
		private TimerCallback _callback;
		private int _delayInMilliseconds;

		internal PclTimer(TimerCallback callback, int delayInSeconds)
		{
			_callback = callback;
			// Seconds become milliseconds for Task.Delay; 5 becomes 5000.
			_delayInMilliseconds = delayInSeconds*1000;
		}

		public async Task Start()
		{
			await Task.Delay(_delayInMilliseconds, Token)
				.ContinueWith((t,arg) => {
					// Checked again so a Cancel that lands after the delay ends still stops the
					// callback.
					if ( Token.IsCancellationRequested == false ){
						_callback.Invoke(arg);
					}
				}, TaskContinuationOptions.OnlyOnRanToCompletion);
		}

		public void Dispose()
		{
			Cancel();
		}
	}
}
