/*
 * Switches the device flashlight on or off through Xamarin.Essentials. It records the requested
 * state in TorchState first, so TorchState holds the request even when the hardware call fails.
 */
using OsIndependentGuiLib;
using System;

namespace OrderClient_New
{
    public class Android_Torch : OsIndependetTorch
    {
        /// <summary>
        /// This is async void, so callers cannot await the switch. Unsupported hardware, a missing
        /// permission or any other error is swallowed without notice.
        /// </summary>
        public override async void SetTorchState(bool TurnoItOn)
        {
            TorchState = TurnoItOn;
            try
            {



                if (TurnoItOn)
                {
                    await Xamarin.Essentials.Flashlight.TurnOnAsync();

                }
                else
                {
                    await Xamarin.Essentials.Flashlight.TurnOffAsync();
                }

            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                // Handle not supported on device exception
            }
            catch (Xamarin.Essentials.PermissionException)
            {
                // Handle permission exception
            }
            catch (Exception)
            {
                // Unable to turn on/off flashlight
            }

        }
    }
}
