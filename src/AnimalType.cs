/// <summary>
/// Animals the hunts are after.
/// </summary>
public enum AnimalType
{
    Deer,
    Hare,
    Boar,
    Bear
}
