// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Values start at 1, so default(KeywordType), which is 0, matches no member.
    /// </summary>
    public enum KeywordType
    {
        Author = 1,
        JobType = 2,
        Keyword3 = 3,
        Keyword4 = 4,
    }
}
