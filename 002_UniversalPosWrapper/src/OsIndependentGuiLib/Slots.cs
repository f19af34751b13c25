using System;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class Slots
    {
        public enum PossibleSlots
        {
            bluecode, gettipamount, getwaiterpassword, internalclearerror, internaldeletealllogs, internalenterdeviceid,
            internalenterip, internalenterpassword, internalenterport, internalenterposheight, internalenterposwidth,
            internalenterposx, internalenterposy, internalondevicepoweroff, internalondevicepoweron, internalprinterbutton,
            internalsavealllogs, internalscansettings, internalselectprinterdevice, internalsetmasterpassword,
            internalshowbluetoothsettings, internalshowwifisettings, internalstartkasse, internaltogglebridgemode,
            internaltogglechecknetworkconnectivity, internaltoggleusenfc, internalupdateapp, onactivatestate, onappexit,
            onbackspace, ondigithit, onfilllist, onmenucard, onrefreshlist, onreject, onscreenopen, onsetlineedit,
            onshowerror, onsubscreenclose, onsubscreenopen, ontable, ontip, onwaiterlogoff, requestarticle,
            requestbillprinter, requestcurrency, requestdrawbackcurrency, requestselection, requesttare, requestuuid,
            requestwaiter, internaldemoserver1
        }

        public enum PossibleBuilder { listprinter, listroomlayout, listavailablethemes }

        public bool AppExitIsRunning { get; private set; }

        public void ExecuteFunction(string FunctionText)
        {
            foreach (string line in FunctionText.Split('\n'))
            {
                string SlotLine = line.Trim();
                if (SlotLine == "") continue;

                int ParameterPos = SlotLine.IndexOf('@');
                string SlotName = ParameterPos < 0 ? SlotLine : SlotLine.Substring(0, ParameterPos);
                string Parameter = ParameterPos < 0 ? "" : SlotLine.Substring(ParameterPos + 1);

                PossibleSlots Slot;
                if (!Enum.TryParse(SlotName, out Slot))
                {
                    TLog.Error("ExecuteFunction: unknown slot " + SlotName);
                }
            }
        }

        public string ExecuteBuilder(ListViewItemClass Item, string BuilderName)
        {
            return "";
        }

        public void FillTextModulDataSource(string ModuleName)
        {
        }
    }
}
