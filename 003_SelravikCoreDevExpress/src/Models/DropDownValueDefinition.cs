/*
 * Holds a set of drop-down values as an object array, whatever element type was passed in.
 */
namespace Selravik.Core.DevExpress.Models;

/// <summary>
/// <inheritdoc cref="IOwnDxDataGridController.OnDataColumnsDeserializedAsync"/>
/// </summary>
public class DropDownValueDefinition
{
    public DropDownValueDefinition(string[] dropDownValues)
    {
        // Cast and ToArray build a new array.
        DropDownValues = dropDownValues.Cast<object>().ToArray();
    }

    public DropDownValueDefinition(int[] dropDownValues)
    {
        // Each int is boxed into a new object array.
        DropDownValues = dropDownValues.Cast<object>().ToArray();
    }

    public DropDownValueDefinition(object[] dropDownValues)
    {
        // The array is kept as given, so later changes to it show here.
        DropDownValues = dropDownValues;
    }

    public object[] DropDownValues
    {
        get;
        private set;
    }

    /// <summary>
    /// Wraps this instance in a completed task.
    /// </summary>
    public Task<DropDownValueDefinition> ToTask() => Task.FromResult(this);
}
