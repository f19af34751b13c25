/*
 * Holds just an id string, which stays null until assigned.
 */
namespace UniversalPosWrapper
{
    public class ThemeClass
    {
        public string id;
        public ThemeClass()
        {
        }
    }
}
