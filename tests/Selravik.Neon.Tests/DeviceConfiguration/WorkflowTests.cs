/*
 * Tests the workflow extensions that order, compare and complete keyword workflows, plus the
 * per-device limits read from WorkflowValidationSettings. Item and Workflow build fixtures with
 * only the keyword, order, auto-added flag and optional items set; the remaining constructor
 * arguments are null. Sorting follows Order, and equivalence ignores the auto-added flag and an
 * extra empty workflow. AddMissingKeywords pads or trims the workflow list to the number of
 * keywords the device supports.
 */
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Services;
using Xunit;

namespace Selravik.Neon.Tests.DeviceConfiguration;

public class WorkflowTests
{
    /// <summary>
    /// Optional items get descending Order values, the first name highest, so sorting reverses the
    /// given names: for "x" and "y" the orders are 2 and 1, giving y then x.
    /// </summary>
    private static DeviceConfigurationWorkflowItem Item(string keyword, int order, bool? autoAdded = null, params string[] optionalItems) =>
        new(keyword, order, autoAdded, null, null, null, null,
            optionalItems.Select((name, i) => new DeviceConfigurationWorkflowOptionalItem { OptionalItemName = name, Order = optionalItems.Length - i }).ToArray());

    private static DeviceConfigurationWorkflow Workflow(KeywordType type, params DeviceConfigurationWorkflowItem[] items) => new() { KeywordType = type, Items = items };

    [Fact]
    public void Items_and_optional_items_come_sorted_by_order()
    {
        // Items are given out of order (B before A) so the sort has something to do.
        var workflows = new[] { Workflow(KeywordType.JobType, Item("B", 2), Item("A", 1, null, "x", "y")) };

        Assert.Equal(new[] { "A", "B" }, workflows.GetSortedWorkflowItems(KeywordType.JobType).Select(i => i.Keyword));
        Assert.Equal(new[] { "y", "x" }, workflows.GetSortedWorkflowItems(KeywordType.JobType)[0].GetSortedOptionalItems());
        // A keyword type without a workflow yields an empty list, not an exception.
        Assert.Empty(workflows.GetWorkflowItems(KeywordType.Author));
        // ToString joins the item keywords with a comma and a space.
        Assert.Equal("A, B", workflows[0].ToString());
    }

    [Fact]
    public void Equivalence_ignores_auto_added_flag_and_optionally_the_order()
    {
        var device = new[] { Workflow(KeywordType.Author, Item("A", 0), Item("B", 1)) };
        var server = new[] { Workflow(KeywordType.Author, Item("A", 0, true), Item("B", 1, false)), Workflow(KeywordType.JobType) };
        var reordered = new[] { Workflow(KeywordType.Author, Item("B", 0), Item("A", 1)) };

        // Equivalent despite the server's extra empty JobType workflow and the differing
        // auto-added flags.
        Assert.True(device.IsEquivalentTo(server));
        // By default the item order matters, so swapping A and B breaks equivalence until
        // IgnoreOrder is set.
        Assert.False(device.IsEquivalentTo(reordered));
        Assert.True(device.IsEquivalentTo(reordered, new DeviceConfigurationWorkflowExtensions.IsEquivalentToOptions(IgnoreOrder: true)));
        // A workflow missing one item is not equivalent.
        Assert.False(device.IsEquivalentTo(new[] { Workflow(KeywordType.Author, Item("A", 0)) }));
    }

    [Theory]
    [InlineData(DeviceTypeEnum.PhilipsDpm8000, 4)]
    [InlineData(DeviceTypeEnum.OlympusDs9500, 2)]
    public void Missing_keywords_are_added_empty_and_surplus_ones_dropped(DeviceTypeEnum deviceType, int keywords)
    {
        // Keyword4 exists on DPM, which has four keywords, but not on DS9500, which has two, so it
        // survives only for DPM.
        var workflows = new[] { Workflow(KeywordType.JobType, Item("Letter", 0)), Workflow(KeywordType.Keyword4, Item("X", 0)) };

        var result = workflows.AddMissingKeywords(deviceType, new WorkflowValidationSettings());

        // The result holds one workflow per supported keyword, numbered from 1 in order.
        Assert.Equal(Enumerable.Range(1, keywords), result.Select(w => w.KeywordNumber));
        Assert.Equal("Letter", result.GetWorkflowItems(KeywordType.JobType).Single().Keyword);
        // Author was not supplied, so it is added with no items.
        Assert.Empty(result.GetWorkflowItems(KeywordType.Author));
        Assert.Equal(keywords == 4, result.GetWorkflowItems(KeywordType.Keyword4).Any());
    }

    [Theory]
    [InlineData(DeviceTypeEnum.PhilipsDpm8000)] [InlineData(DeviceTypeEnum.PhilipsDpm8200)] [InlineData(DeviceTypeEnum.PhilipsDpm8500)]
    public void Dpm_limits(DeviceTypeEnum deviceType)
    {
        var limits = new WorkflowValidationSettings();
        Assert.Equal(4, limits.GetKeywordsCount(deviceType));
        foreach (var keyword in new[] { KeywordType.Author, KeywordType.JobType, KeywordType.Keyword3, KeywordType.Keyword4 })
        {
            // Every DPM keyword shares the same limits: 40 items, length 29, and no optional
            // items.
            Assert.Equal(40, limits.GetMaximumItemsCount(deviceType, keyword));
            Assert.Equal(29, limits.GetMaximumKeywordLength(deviceType, keyword).MaximumLength);
            Assert.Contains(".", limits.GetAllowedKeywordCharacters(deviceType, keyword));
            Assert.False(limits.GetIsKeywordUppercaseOnDevice(deviceType, keyword));
            Assert.Equal(0, limits.GetMaximumOptionalItemsCount(deviceType, keyword));
            Assert.Null(limits.GetAllowedOptionalItemCharacters(deviceType, keyword));
        }
    }

    [Theory]
    [InlineData(DeviceTypeEnum.OlympusDs9000)]
    public void Ds_limits(DeviceTypeEnum deviceType)
    {
        var limits = new WorkflowValidationSettings();
        Assert.Equal(2, limits.GetKeywordsCount(deviceType));
        Assert.Equal(10, limits.GetMaximumItemsCount(deviceType, KeywordType.Author));
        Assert.Equal(20, limits.GetMaximumItemsCount(deviceType, KeywordType.JobType));
        // The length comes as a tuple whose second component differs between Author (false) and
        // JobType (true).
        Assert.Equal((16, false), limits.GetMaximumKeywordLength(deviceType, KeywordType.Author));
        Assert.Equal((16, true), limits.GetMaximumKeywordLength(deviceType, KeywordType.JobType));
        // Author keywords on DS may not contain a space, and are uppercase on the device.
        Assert.DoesNotContain(" ", limits.GetAllowedKeywordCharacters(deviceType, KeywordType.Author));
        Assert.True(limits.GetIsKeywordUppercaseOnDevice(deviceType, KeywordType.Author));
        // Optional items are allowed only for JobType here: 10 for JobType, 0 for Author.
        Assert.Equal(10, limits.GetMaximumOptionalItemsCount(deviceType, KeywordType.JobType));
        Assert.Equal(0, limits.GetMaximumOptionalItemsCount(deviceType, KeywordType.Author));
        // DS supports only two keywords, so asking about Keyword3 throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => limits.GetMaximumItemsCount(deviceType, KeywordType.Keyword3));
    }
}
