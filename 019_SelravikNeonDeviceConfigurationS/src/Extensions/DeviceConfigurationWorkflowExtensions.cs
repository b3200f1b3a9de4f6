/*
 * Looks up, sorts, compares and completes the per-keyword workflows of a device configuration.
 * Lookups pick the single workflow for a keyword type and fall back to an empty item array when
 * none exists. Equivalence serializes each workflow's sorted items to JSON, leaving out ignored
 * properties, and compares the strings. Across collections every keyword type is compared, and a
 * missing workflow counts as an empty one. AddMissingKeywords rebuilds the array so it holds one
 * workflow for each keyword number the validation settings allow.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
  using System.Collections.Generic;
  using System.Linq;
  using Selravik.Core.Helpers;
  using Selravik.Neon.DeviceConfiguration.Shared.Model;
  using Selravik.Neon.DeviceConfiguration.Shared.Services;

  public static class DeviceConfigurationWorkflowExtensions
  {
    public static DeviceConfigurationWorkflow GetWorkflow(
        this IEnumerable<DeviceConfigurationWorkflow> configurationWorkflows,
        KeywordType keywordType)
    {
      // SingleOrDefault throws if two workflows share a keyword type and returns null when none
      // matches.
      return configurationWorkflows.SingleOrDefault(w => w.KeywordType == keywordType);
    }

    public static DeviceConfigurationWorkflowItem[] GetWorkflowItems(
        this IEnumerable<DeviceConfigurationWorkflow> configurationWorkflows,
        KeywordType keywordType)
    {
      var workflowItems = configurationWorkflows.GetWorkflow(keywordType)?.Items;

      // Items is null when no workflow matches; NotNull receives that null and supplies the
      // returned array.
      return workflowItems.NotNull();
    }

    public static DeviceConfigurationWorkflowItem[] GetSortedWorkflowItems(
        this IEnumerable<DeviceConfigurationWorkflow> configurationWorkflows,
        KeywordType keywordType) =>
        configurationWorkflows.GetWorkflowItems(keywordType).OrderBy(x => x.Order).ToArray();

    /// <summary>
    /// Null OptionalItems are passed through NotNull before sorting; only the names come back, in
    /// Order sequence.
    /// </summary>
    public static IEnumerable<string> GetSortedOptionalItems(
        this DeviceConfigurationWorkflowItem item) =>
        item.OptionalItems.NotNull().OrderBy(x => x.Order).Select(x => x.OptionalItemName);

    public static bool IsEquivalentTo(
        this IEnumerable<DeviceConfigurationWorkflow> workflows1,
        IEnumerable<DeviceConfigurationWorkflow> workflows2,
        IsEquivalentToOptions? options = null,
        string[]? propertiesToIgnore = null)
    {
      // Arrays are reused as they are; other sequences are materialized once so each keyword
      // lookup does not enumerate them again.
      var wf1Array = workflows1 as DeviceConfigurationWorkflow[] ?? workflows1.ToArray();
      var wf2Array = workflows2 as DeviceConfigurationWorkflow[] ?? workflows2.ToArray();

      // Every keyword type is checked, so a workflow present on only one side is equivalent only
      // if it has no items.
      foreach (var keywordType in EnumHelper.GetValues<KeywordType>())
      {
        var w1 = wf1Array.GetWorkflow(keywordType) ?? GetEmptyWorkflow(keywordType);
        var w2 = wf2Array.GetWorkflow(keywordType) ?? GetEmptyWorkflow(keywordType);

        if (!w1.IsEquivalentTo(w2, options, propertiesToIgnore))
        {
          return false;
        }
      }

      return true;
    }

    public static bool IsEquivalentTo(
        this DeviceConfigurationWorkflow workflow1,
        DeviceConfigurationWorkflow workflow2,
        IsEquivalentToOptions? options = null,
        string[]? propertiesToIgnore = null)
    {
      // The default ignores IsAutoAdded; a caller-supplied list replaces this default instead of
      // extending it, so IsAutoAdded is then compared unless it is listed.
      options ??= new IsEquivalentToOptions();
      propertiesToIgnore ??= new[] { nameof(DeviceConfigurationWorkflowItem.IsAutoAdded) };

      if (options.IgnoreOrder)
      {
        // Concat builds a new array, so appending Order leaves the caller's array unchanged.
        propertiesToIgnore = propertiesToIgnore.Concat(new[] { nameof(DeviceConfigurationWorkflowItem.Order) }).ToArray();
      }

      string SerializeItems(DeviceConfigurationWorkflow workflow)
      {
        var sortedWorkflowItems = workflow.Items
            .OrderBy(x => options.IgnoreOrder ? x.Keyword : x.Order.ToString("00000000")).ToArray();

        return JsonHelper
            .SerializeToJsonIgnoringProperties(sortedWorkflowItems, propertiesToIgnore);
      }

      var json1 = SerializeItems(workflow1);
      var json2 = SerializeItems(workflow2);

      // This is plain string equality, so the JSON must match exactly, including item order after
      // sorting.
      return json1 == json2;
    }

    private static DeviceConfigurationWorkflow GetEmptyWorkflow(KeywordType keywordType)
    {
      return new DeviceConfigurationWorkflow
      {
        KeywordType = keywordType,
        Items = System.Array.Empty<DeviceConfigurationWorkflowItem>()
      };
    }

    public static DeviceConfigurationWorkflow[] AddMissingKeywords(
        this DeviceConfigurationWorkflow[] workflows,
        DeviceTypeEnum deviceType,
        IWorkflowValidationSettings workflowValidationSettings)
    {
      var newWorkflows = new List<DeviceConfigurationWorkflow>();

      // Keyword numbers run from 1 to the device's keyword count, which is read again on each
      // pass; workflows numbered outside that range are dropped from the result.
      for (var keywordNumber = 1; keywordNumber <= workflowValidationSettings.GetKeywordsCount(deviceType); keywordNumber++)
      {
        // Two workflows with the same keyword number make SingleOrDefault throw.
        var existingWorkflow =
            workflows.SingleOrDefault(w => w.KeywordNumber == keywordNumber);

        if (existingWorkflow == null)
        {
          // The number is cast directly to KeywordType, so the enum's numeric values have to line
          // up with keyword numbers.
          newWorkflows.Add(GetEmptyWorkflow((KeywordType)keywordNumber));
        }
        else
        {
          newWorkflows.Add(existingWorkflow);
        }
      }

      return newWorkflows.ToArray();
    }

    /// <summary>
    /// Comparison options; IgnoreOrder defaults to false, so Order is compared unless it is set.
    /// </summary>
    public record IsEquivalentToOptions(bool IgnoreOrder = false);
  }
}
