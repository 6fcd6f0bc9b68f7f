/*
 * Six units numbered implicitly from FirstUnit at 0 to SixthUnit at 5.
 */
namespace CalvoMex.Units
{
    public enum EzUnits
    {
        FirstUnit,
        SecondUnit,
        ThirdUnit,
        FourthUnit,
        FifthUnit,
        SixthUnit
    }
}
