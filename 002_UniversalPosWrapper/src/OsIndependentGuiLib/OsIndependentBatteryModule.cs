/*
 * Abstract battery source: subclasses report the level and state on request and call
 * EmitBatteryStateChanged to push changes to subscribers.
 */
namespace OsIndependentGuiLib
{
    public abstract class OsIndependentBatteryModule
    {
        public delegate void BatteryStateChangedEventHandler(int percentage, string batteryState);
        public event BatteryStateChangedEventHandler BatteryStateChanged;

        /// <summary>
        /// Raising the event without subscribers does nothing, so subclasses may call this
        /// unconditionally.
        /// </summary>
        protected void EmitBatteryStateChanged(int currentBatteryPercentage, string currentBatteryState)
        {
            // Event bei änderung ausloesen wenn gewünscht
            if (BatteryStateChanged != null)
            {
                BatteryStateChanged(currentBatteryPercentage, currentBatteryState);
            }
        }

        public abstract int GetBatteryPercentage();

        public abstract string GetBatteryState();
    }
}
