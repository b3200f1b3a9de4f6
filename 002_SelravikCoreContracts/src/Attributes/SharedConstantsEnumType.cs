/*
 * Selects an output form for SharedConstantsTargetFileAttribute; implicit values follow
 * declaration order, String being 0.
 */
namespace Selravik.Core.Contracts.Attributes
{
    public enum SharedConstantsEnumType
    {
        String,

        Int,

        Raw,

        IntegerValue,

        EnumValues,

        EnumerationObject,

        StringUnionExported,
    }
}
