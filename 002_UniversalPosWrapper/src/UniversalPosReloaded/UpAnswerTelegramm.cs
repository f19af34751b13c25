/*
 * Answer message serialized by MessagePack as an indexed array, with the error code at key 0, the
 * error text at 1 and the content at 2. Peers must use the same key numbers.
 */
namespace UniversalPosReloaded
{
  [MessagePack.MessagePackObject(false)]
  public class UpAnswerTelegramm
  {
    private int m_ErrorCode;
    [MessagePack.Key(0)]
    public int ErrorCode
    {
      get
      {
        return m_ErrorCode;
      }

      set
      {
        m_ErrorCode = value;
      }
    }

    /// <summary>
    /// The text fields start as empty strings rather than null.
    /// </summary>
    string m_ErrorText = "";
    [MessagePack.Key(1)]
    public string ErrorText
    {
      get
      {
        return m_ErrorText;
      }

      set
      {
        m_ErrorText = value;
      }
    }

    string m_Content = "";
    [MessagePack.Key(2)]
    public string Content
    {
      get
      {
        return m_Content;
      }

      set
      {
        m_Content = value;
      }
    }
  }
}
