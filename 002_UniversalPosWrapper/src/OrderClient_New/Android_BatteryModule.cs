/*
 * Reads the device's battery charge level and charging state through Xamarin.Essentials and
 * publishes them with EmitBatteryStateChanged. The constructor starts a timer whose first tick
 * comes after 3 seconds. Each tick moves to the UI thread, stops the timer, samples percentage and
 * state, emits both, and restarts the timer with a 60-second interval. So the first report arrives
 * soon after construction and later reports arrive about once a minute.
 */
using TCoreLib;
using Android.Content;
using OsIndependentGuiLib;
using NLog;

using TLog = TCoreLib.TLog;
using System;
using System.Timers;


namespace OrderClient_New;

public class Android_BatteryModule : OsIndependentBatteryModule
{
    

    /// <summary>
    /// Created and started in StartBatteryTimer; the Elapsed handler stops it and restarts it with
    /// a new Interval.
    /// </summary>
    System.Timers.Timer timer;


    public Android_BatteryModule()
    {
        StartBatteryTimer();
    }

    /// <summary>
    /// Overwritten on each tick with the latest sampled values before they are emitted.
    /// </summary>
    string OldBatteryState = "";
    int OldBatteryPerCentage = -1;

    void StartBatteryTimer()
    {
        timer = new System.Timers.Timer();
        timer.Interval = 3000;

        timer.Elapsed += BatteryTimerElpased;

        timer.Start();
    }

    public void BatteryTimerElpased(object sender, System.EventArgs e)
    {
            // Elapsed is raised off the UI thread, so sampling and emitting run inside InvokeUI on
            // the UI thread.
            OsIndependentMainEngine.GlobEngine.InvokeUI(() =>
            {
                // Stopping first and setting Interval before Start means the next tick comes a
                // full 60 seconds after this sample, not on the old 3-second rhythm.
                timer.Stop();

                OldBatteryPerCentage = GetBatteryPercentage();
                OldBatteryState = GetBatteryState();

                EmitBatteryStateChanged(OldBatteryPerCentage, OldBatteryState);

                timer.Interval = 60000;
                timer.Start();
            });
    }

    int DoubleToPercent(double value)
    {
        int ret = 0;

        // Scales a 0..1 fraction to a whole percent, e.g. 0.456 gives 45.6, rounded to 46; results
        // below 0 or above 100 are clamped to those bounds.
        ret = (int)Math.Round(value * 100.0);

        if (ret < 0)
        {
            ret = 0;
        }

        if (ret > 100)
        {
            ret = 100;
        }

        return ret;
    }

    public override int GetBatteryPercentage()
    {
        int GlobPercentage = 0;

        GlobPercentage = DoubleToPercent(Xamarin.Essentials.Battery.ChargeLevel);


        return GlobPercentage;
    }

    /// <summary>
    /// Maps each BatteryState to a German display text; a value with no case falls through to
    /// "unknown state".
    /// </summary>
    string BatteryStateToString(Xamarin.Essentials.BatteryState state)
    {
        switch (state)
        {
            case Xamarin.Essentials.BatteryState.NotPresent:
                return "Nicht vorhanden";

            case Xamarin.Essentials.BatteryState.NotCharging:
                return "Lädt nicht";

            case Xamarin.Essentials.BatteryState.Charging:
                return "wird geladen";

            case Xamarin.Essentials.BatteryState.Discharging:
                return "Akku Betrieb";


            case Xamarin.Essentials.BatteryState.Unknown:
                return "Unbekannt";

            case Xamarin.Essentials.BatteryState.Full:
                return "Batterie voll";


        }

        return "unknown state";
    }

    public override string GetBatteryState()
    {
        return BatteryStateToString(Xamarin.Essentials.Battery.State);
    }
}
