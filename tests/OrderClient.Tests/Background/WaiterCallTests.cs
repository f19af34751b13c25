using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using PosStandIn;
using Xunit;
using static OrderClient.Tests.Till.Till;

namespace OrderClient.Tests.Background
{
    public class WaiterCallTests
    {
        // The service broadcasts its status after every poll.
        class PollSeen : BroadcastReceiver
        {
            public readonly ManualResetEventSlim Polled = new ManualResetEventSlim();

            public override void OnReceive(Context context, Intent intent)
            {
                Polled.Set();
            }
        }

        // The POS stand-in started as its console program does, with its shipped data and theme.
        [Fact]
        public void AWaiterCallTypedAtTheStandInReachesTheMessageListsAndAlertsTheDevice()
        {
            var polls = new PollSeen();
            // The receiver is registered before the host starts, so the first status broadcast
            // cannot be missed.
            LocalBroadcastManager.GetInstance(Application.Context).RegisterReceiver(polls, new IntentFilter("MatrixNeo.BackGroundService.Notification.Action"));
            var notifications = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            // The host is created unstarted so the waiter-call server is already serving when the
            // app and its service come up.
            using var app = new AppHost(start: false);
            WaiterCallServer calls = Program.ServeWaiterCalls(app.Server, 0);
            try
            {
                app.Host.Start();
                var vibrator = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
                // This baseline makes the later wait count only vibration caused by the call, at
                // least 500 ms more.
                long vibrated = vibrator.VibratedMilliseconds;
                app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
                app.Click("Main_KasseStarten_Btn");
                app.Until(() => Screen(app) == "AskNumber");
                Assert.Equal("Matrix Neo!", notifications.Posted[42043].ContentTitle);

                // The service hears the waiter's login and the server's address from its first poll on, 5 s after its start.
                Assert.True(polls.Polled.Wait(10000));
                Enter(app, "AskNumber", "1234");
                app.Until(() => Screen(app) == "OpenTable");
                Assert.DoesNotContain("WaiterCallMessageList", app.Screen);
                Program.Command(calls, "call 2 Table 12|two beers|the bill");
                // This wait gets a longer limit because the call reaches the app through the
                // service's polling, not at once.
                app.Until(() => app.Engine.GuiVariables.GetCurrentStateValue("messagedisplay") == "True", 15);
                Assert.Contains("/notifications/getnotifications?employeeid=2&readerid=2", calls.Requests);
                // The first list has the table as its only row; the detail list has one row whose
                // text goes unchecked, then the call's remaining two parts in order.
                Assert.Matches("list WaiterCallMessageList\n *row: Table 12\n *list WaiterCallMessageDetailsList\n *row: .*\n *row: two beers\n *row: the bill$", app.Screen);
                app.Until(() => vibrator.VibratedMilliseconds >= vibrated + 500);

                notifications.Posted[42043].Actions[0].ActionIntent.Send();
                // Sending the first action's intent removes notification 42043.
                Assert.False(notifications.Posted.ContainsKey(42043));
            }
            finally
            {
                // Dismisses the notification if an assertion stopped the test before it could, so
                // it does not stay posted for other tests.
                if (notifications.Posted.ContainsKey(42043)) notifications.Posted[42043].Actions[0].ActionIntent.Send();
                LocalBroadcastManager.GetInstance(Application.Context).UnregisterReceiver(polls);
                calls.Stop();
            }
        }
    }
}
