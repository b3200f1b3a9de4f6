/*
 * Pairs an entry id with a value; private init setters and a private constructor mean only Create
 * can build one.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class DefaultValuesSetter
{
    public string ConfigurationEntryId { get; private init; } = null!;
    public object Value { get; private init; } = null!;

    private DefaultValuesSetter()
    {
    }

    public static DefaultValuesSetter Create(string configurationEntryId, object value) => new()
    {
        ConfigurationEntryId = configurationEntryId,
        Value = value
    };
}
