/*
 * Gives the name for a customer's label. For ENCOUNTER it is the encounter character's own name;
 * any other type uses the key customerType plus its lowercased, capitalized enum name.
 */
using Localization;

public static class CustomerTypeMethods
{
    public static string GetNameForBaloonLabel(this CustomerType customerType, EncounterCharacter encounterCharacter)
    {
        if (customerType == CustomerType.ENCOUNTER)
        {
            // encounterCharacter is read only on this branch, so other types can pass one that is
            // not set.
            return encounterCharacter.GetName();
        }
        return LocalizationManager.Instance.GetTextByKey("customerType" + TextService.Capitalize(customerType.ToString().ToLower()));
    }
}
