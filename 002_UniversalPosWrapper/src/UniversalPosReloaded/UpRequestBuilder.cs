/*
 * Builds request telegrams for the server, each stamped with the device serial number, the current
 * client GUID and a command name.
 */
using System;

namespace UniversalPosReloaded
{
  public class UpRequestBuilder
  {
    /// <summary>
    /// Copied into every request built after it is set, so it must be changed before building.
    /// </summary>
    public string CurrentMandantenGuid = "DemoMandant";
    private UpRequestTelegramm BuildRequestCommand(int SerialNumber, string Command)
    {
      var UpRequest = new UpRequestTelegramm();
      UpRequest.DeviceId = SerialNumber;
      UpRequest.MandantenGuid = CurrentMandantenGuid;
      UpRequest.Command = Command;

      return UpRequest; ;
    }

    public UpRequestTelegramm BuildLoginTelegramm(int SerialNumber, string DeviceType, string Version)
    {
      return BuildRequestCommand(SerialNumber, "logondevice");
    }

    public UpRequestTelegramm BuildGetConfigurationTelegramm(int SerialNumber)
    {
      return BuildRequestCommand(SerialNumber, "getconfiguration");
    }

    /// <summary>
    /// Instantiates Typ only to read the list command that its constructor set through
    /// InitStringConstansts, and sends it as listtype. The blank instance is attached under
    /// dummyobject as LZ4-packed Base64.
    /// </summary>
    public UpRequestTelegramm BuildGetStammdatumTelegramm<Typ>(int SerialNumber)
      where Typ : StammdatumBaseClass, new()
    {
      var tmpObj = new Typ();
      var base64output = MessagePackHelper.MessagePackObjectToString(tmpObj);
      var UpRequest = BuildRequestCommand(SerialNumber, "getlistcommand");
      UpRequest.AddParamater("listtype", tmpObj.StringConstansts.GetListCommand);
      UpRequest.AddParamater("dummyobject", MessagePackHelper.MessagePackObjectToString(tmpObj));

      return UpRequest;

    }


  }
}
