/*
 * The two values for a cardholder's sex.
 */
namespace ModuHandleCard
{
    public enum CardSexType
    {
        Male,
        Female
    }
}
