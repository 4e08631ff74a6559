/// <summary>
/// Which rule picks the next car to buy (see UIFPBottom).
/// </summary>
public enum TypeCalculation
{
    D,
    E
}
