namespace Selravik.Core.Contracts.Attributes
{
    /// <summary>
    /// Values are implicit (Static 0, Root 1, Organization 2, Aes 3), so reordering changes them.
    /// </summary>
    public enum Encryptor
    {
        Static,

        Root,

        Organization,

        Aes,
    }
}
