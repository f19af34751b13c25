/*
 * Android version of the Firebase wrapper: the factory returns a new instance of this class, and
 * event handling and connection setup do nothing.
 */
using OsIndependentGuiLib;
using TCoreLib;

namespace OrderClient_New
{
  public class Android_FirebaseWrapperClass : FireBaseWrapperClass
  {
    public override FireBaseWrapperClass CreateFirebaseEventWrapper()
    {
      return new Android_FirebaseWrapperClass();
    }

    public override void HandleFirebaseEvent(object eventArgs)
    {
    }

    public override void InitFirebaseConnection()
    {
    }
  }
}
