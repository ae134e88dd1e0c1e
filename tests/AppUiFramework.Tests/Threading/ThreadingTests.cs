/*
 * Tests the waiter set up in TestApp.Initialize, plus DelayedActionRunner and GUIActionRunner, on
 * the headless UI thread. Dispatcher.UIThread.CheckAccess tells where each callback ran. Results
 * come back through a TaskCompletionSource awaited with a 10 second WaitAsync. A callback that
 * never arrives then fails with a TimeoutException instead of hanging the run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Xunit;

using Codice.Client.Common.Threading;

namespace AppUiFramework.Tests.Threading
{
    public class ThreadingTests
    {
        [AvaloniaFact]
        public async Task WaiterRunsTheOperationOffTheUiThreadAndTheRestOnIt()
        {
            IThreadWaiter waiter = ThreadWaiter.GetWaiter();
            TaskCompletionSource done = new TaskCompletionSource();
            // Starts at the wrong answer, so the assertion fails if the operation never runs.
            bool operationOnUiThread = true;
            bool afterOnUiThread = false;
            int ticks = 0;

            waiter.Execute(
                () =>
                {
                    operationOnUiThread = Dispatcher.UIThread.CheckAccess();
                    // The 150 ms sleep keeps the operation busy long enough for the third callback
                    // to tick at least twice.
                    Thread.Sleep(150);
                },
                () =>
                {
                    afterOnUiThread = Dispatcher.UIThread.CheckAccess();
                    done.SetResult();
                },
                () => ticks++);

            await done.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.False(operationOnUiThread);
            Assert.True(afterOnUiThread);
            Assert.True(ticks >= 2);
            Assert.Null(waiter.Exception);
        }

        [AvaloniaFact]
        public async Task WaiterReportsTheExceptionOfTheOperation()
        {
            IThreadWaiter waiter = ThreadWaiter.GetWaiter();
            TaskCompletionSource<Exception> done = new TaskCompletionSource<Exception>();

            waiter.Execute(
                () => throw new InvalidOperationException("wrapper", new TimeoutException("inner")),
                () => done.SetResult(waiter.Exception));

            Exception exception = await done.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.IsType<TimeoutException>(exception);
        }

        [AvaloniaFact]
        public async Task CancelledWaiterDoesNotRunTheFollowUp()
        {
            IThreadWaiter waiter = ThreadWaiter.GetWaiter();
            ManualResetEventSlim release = new ManualResetEventSlim();
            bool afterRan = false;

            // The operation blocks until release is set, so Cancel lands while it is still
            // running. No signal can mark a follow-up that must not run, so the test waits a fixed
            // 300 ms.
            waiter.Execute(() => release.Wait(), () => afterRan = true);
            waiter.Cancel();
            release.Set();

            await Task.Delay(300);

            Assert.False(afterRan);
        }

        [AvaloniaFact]
        public async Task DelayedActionRunsOnceAfterTheLastRun()
        {
            int runs = 0;
            // Two runs inside the 100 ms delay give no call at once and exactly one call within
            // 400 ms.
            DelayedActionRunner runner = new DelayedActionRunner(100, () => runs++);

            runner.Run();
            runner.Run();

            Assert.Equal(0, runs);

            await Task.Delay(400);

            Assert.Equal(1, runs);
        }

        [AvaloniaFact]
        public async Task GuiActionFromAnotherThreadRunsOnTheUiThreadAndWaits()
        {
            bool ranOnUiThread = false;
            bool ranBeforeReturning = false;

            await Task.Run(() =>
            {
                GUIActionRunner.RunGuiAction(() => ranOnUiThread = Dispatcher.UIThread.CheckAccess());
                // Read on the pool thread right after RunGuiAction returns, so true shows the
                // action had already run on the UI thread.
                ranBeforeReturning = ranOnUiThread;
            });

            Assert.True(ranBeforeReturning);
        }
    }
}
