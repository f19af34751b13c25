using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using PosStandIn;
using Xunit;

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

        // The messages the app shows: newest first, and the lines of the newest.
        const string MessageScreen =
            "<groupbox name=\"WaiterCallScreen\" categorystate=\"messagedisplay\" currentstate=\"True\" xpos=\"0\" ypos=\"0\" width=\"1\" height=\"1\" gridwidth=\"1\" gridheight=\"2\" templatename=\"screen\">" +
            "<listview name=\"WaiterCallMessageList\" xpos=\"0\" ypos=\"0\" width=\"1\" height=\"1\" templatename=\"list\" />" +
            "<listview name=\"WaiterCallMessageDetailsList\" xpos=\"0\" ypos=\"1\" width=\"1\" height=\"1\" templatename=\"list\" /></groupbox>" +
            "<groupbox name=\"NoWaiterCallScreen\" categorystate=\"messagedisplay\" currentstate=\"False\" xpos=\"0\" ypos=\"0\" width=\"1\" height=\"1\" gridwidth=\"1\" gridheight=\"1\" templatename=\"screen\" />";

        [Fact]
        public void AWaiterCallReachesTheMessageListAndAlertsTheDevice()
        {
            var calls = new WaiterCallServer();
            int callPort = calls.Start(0);
            var polls = new PollSeen();
            LocalBroadcastManager.GetInstance(Application.Context).RegisterReceiver(polls, new IntentFilter("MatrixNeo.BackGroundService.Notification.Action"));
            var notifications = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            try
            {
                using var app = new AppHost(start: false);
                Steps.Edit(app, "configuration.xml", Steps.Terminal, "<terminal />");
                Steps.Edit(app, "configuration.xml", "<devicesettings>", "<devicesettings><data key=\"waitercallserver\" value=\"http://127.0.0.1:" + callPort + "\" />");
                Steps.Edit(app, "etc/newtheme.xml", "</guidefinition>", MessageScreen + "</guidefinition>");
                app.Host.Start();
                var vibrator = (Vibrator)Application.Context.GetSystemService(Context.VibratorService);
                long vibrated = vibrator.VibratedMilliseconds;
                Steps.StartOrderMode(app);
                Assert.Equal("Matrix Neo!", notifications.Posted[42043].ContentTitle);

                // The service takes the waiter and the server address from its first poll on, 5 s after its start.
                Assert.True(polls.Polled.Wait(10000));
                calls.Add(1, "Table 12", "two beers\nthe bill", new DateTime(2026, 1, 1, 12, 0, 0));
                calls.Add(1, "Table 3", "a coffee", new DateTime(2026, 1, 1, 12, 5, 0));
                app.Engine.GetPosSystem().SetWaiter(1);
                app.Until(() => app.Engine.GuiVariables.GetCurrentStateValue("messagedisplay") == "True", 15);
                Assert.Contains("/notifications/getnotifications?employeeid=1&readerid=1", calls.Requests);
                Assert.Matches("list WaiterCallMessageList\n *row: Table 3\n *row: Table 12\n *list WaiterCallMessageDetailsList\n *row: .*\n *row: a coffee$", app.Screen);
                app.Until(() => vibrator.VibratedMilliseconds >= vibrated + 500);

                notifications.Posted[42043].Actions[0].ActionIntent.Send();
                Assert.False(notifications.Posted.ContainsKey(42043));
            }
            finally
            {
                if (notifications.Posted.ContainsKey(42043)) notifications.Posted[42043].Actions[0].ActionIntent.Send();
                LocalBroadcastManager.GetInstance(Application.Context).UnregisterReceiver(polls);
                calls.Stop();
            }
        }
    }
}
