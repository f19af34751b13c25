/*
 * Abstract base for Firebase messaging: subclasses open the connection, handle incoming events and
 * create wrapper instances, and listeners subscribe to FirebaseMessageReceived.
 */
using System;

namespace OsIndependentGuiLib
{
    public abstract class FireBaseWrapperClass
    {
        public delegate void FirebaseMessageReceivedEventHandler(Object firebaseMessageEventArg);

        public event FirebaseMessageReceivedEventHandler FirebaseMessageReceived;

        //abstract methods
        public abstract void InitFirebaseConnection();
        public abstract void HandleFirebaseEvent(object eventArgs);
        public abstract FireBaseWrapperClass CreateFirebaseEventWrapper();
    }
}
