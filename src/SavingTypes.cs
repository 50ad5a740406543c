/*
 * Enumerates five saving targets, numbered 0 to 4 in the order they are declared.
 */
namespace Thunderbird
{
    public enum SavingTypes
    {
        Thunderbird,
        ThunderBirdContacts,
        AppleContacts,
        VCard,
        ICloud
    }
}
