/*
 * Creates answer telegrams. Success answers carry error code 0, the text "ok" and an optional
 * content string; error answers carry the given code and text with empty content.
 */
namespace UniversalPosReloaded
{
  public class UpAnswerBuilder
  {
    public static UpAnswerTelegramm BuildOkAnswer()
    {
      var answer = new UpAnswerTelegramm();
      answer.ErrorCode = 0;
      answer.ErrorText = "ok";
      answer.Content = "";
      return answer;
    }

    public static UpAnswerTelegramm BuildOkAnswer(string Content)
    {
      var answer = new UpAnswerTelegramm();
      answer.ErrorCode = 0;
      answer.ErrorText = "ok";
      answer.Content = Content;
      return answer;
    }

    public static UpAnswerTelegramm BuildErrorAnswer(int ErrorCode, string ErrorText)
    {
      var answer = new UpAnswerTelegramm();
      answer.ErrorCode = ErrorCode;
      answer.ErrorText = ErrorText;
      answer.Content = "";

      return answer;
    }
  }
}
