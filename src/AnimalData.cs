/// <summary>
/// One row of the animal table.
/// </summary>
public class AnimalData
{
    public AnimalType animalType;
    public string Name = string.Empty;
    public string PluralName = string.Empty;
    public int Life = 1;

    /// <summary>
    /// The name for a count of animals: one gives the singular.
    /// </summary>
    public string GetDisplayName(int count)
    {
        return count > 1 ? PluralName : Name;
    }
}
