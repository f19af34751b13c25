/*
 * Holds a key and a value string and passes the new text to subscribers on every assignment to
 * Value, even when it equals the old one. Changing Key raises nothing.
 */
namespace OsIndependentGuiLib
{
    public class GuiStringValueClass
    {
        public delegate void ValueStringChangedEventHandler(string NewValue);

        private string m_Key = "";
        private string m_Value = "";

        public event ValueStringChangedEventHandler ValueStringChanged;

        public void AddHandler(ValueStringChangedEventHandler Handler)
        {
            ValueStringChanged += Handler;
        }

        public void RemoveHandler(ValueStringChangedEventHandler Handler)
        {
            ValueStringChanged -= Handler;
        }

        public string Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }

        public string Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                // The null check skips raising when no handler is subscribed.
                if(ValueStringChanged != null) ValueStringChanged(value);
            }
        }
    }
}
