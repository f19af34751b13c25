/*
 * Holds the PossibleCardType enum, whose single value is ReadUidCommand.
 */
namespace EPay.Models
{
    public class EpayRequestClass
    {
        public enum PossibleCardType { ReadUidCommand }
    }
}
