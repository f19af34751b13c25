/*
 * Abstract keyboard source that relays key text to KeyPressed subscribers and leaves key mapping
 * to each platform.
 */
namespace OsIndependentGuiLib
{
	public abstract class OsIndependentKeyboard
	{
		public enum SonderTasten { Escape, Tab, Backspace, Return, Enter, Insert, Delete, Pause, Print, Home, End, Left, Up, Right, Down, Prior, Next, Shift, Control, Alt, CapsLock, NumLock, ScrollLock, Clear, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Help, Space }; 

		public delegate void KeyPressedEventHandler(string KeyCode);
		public event KeyPressedEventHandler KeyPressed;
	
		/// <summary>
		/// While this flag is true, CallKeyPressed drops every key instead of raising KeyPressed;
		/// nothing in this class resets it.
		/// </summary>
		public bool KeyPressedFunctionAlreadyCalled = false;

		public void CallKeyPressed(string text)
		{
			if (KeyPressed != null)
			{
				if (!KeyPressedFunctionAlreadyCalled)
				{
					KeyPressed(text);
				}
			}
		}

		public abstract string KeyboardKeyMap(string Input);
	}
}
