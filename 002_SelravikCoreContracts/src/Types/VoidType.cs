/*
 * Empty class with no members or state.
 */
namespace Selravik.Core.Contracts.Types;

public class VoidType;
