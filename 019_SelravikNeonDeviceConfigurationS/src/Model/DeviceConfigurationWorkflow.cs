/*
 * A workflow holds keyword items and a keyword type whose number is its enum value. Each item
 * carries a keyword, its order and optional ids. ToString lists the keywords by order.
 */
using System;
using System.Linq;
using System.Text;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class DeviceConfigurationWorkflow
{
    public DeviceConfigurationWorkflowItem[] Items { get; set; } = null!;
    public KeywordType KeywordType { get; set; } 

    /// <summary>
    /// Both directions cast without checking, so an int with no matching KeywordType member is
    /// stored unchanged.
    /// </summary>
    public int KeywordNumber
    {
        get => (int) KeywordType;
        set => KeywordType = (KeywordType) value;
    }

    /// <summary>
    /// Keywords are sorted by ascending Order and joined with ", ". Items with orders 2 "B" and 1
    /// "A" give "A, B".
    /// </summary>
    public override string ToString() => string.Join(", ",  Items.NotNull().OrderBy(i => i.Order).Select(i => i.Keyword));
}

public class DeviceConfigurationWorkflowItem
{
    public DeviceConfigurationWorkflowItem(string keyword, int order, bool? isAutoAdded, bool? isInvalid, int? winscribeUserId, int? departmentId, int? jobTypeId, DeviceConfigurationWorkflowOptionalItem[]? optionalItems = null)
    {
        Keyword = keyword;
        Order = order;
        IsAutoAdded = isAutoAdded;
        IsInvalid = isInvalid;
        WinscribeUserId = winscribeUserId;
        DepartmentId = departmentId;
        JobTypeId = jobTypeId;

        // A null argument becomes an empty array.
        OptionalItems = optionalItems ?? Array.Empty<DeviceConfigurationWorkflowOptionalItem>();
    }

    /// <summary>
    /// Unlike the constructor above, this one does not default OptionalItems.
    /// </summary>
    [Obsolete("use for JSON deserialization only", false)]
    public DeviceConfigurationWorkflowItem()
    {
    }

    public string Keyword { get; set; } = null!;
    public int Order { get; set; }
    public bool? IsAutoAdded { get; set; }
    public bool? IsInvalid { get; set; }
    public int? WinscribeUserId { get; set; }
    public int? DepartmentId { get; set; }
    public int? JobTypeId { get; set; }
    public DeviceConfigurationWorkflowOptionalItem[] OptionalItems { get; set; }

    /// <summary>
    /// Only ids that have a value are appended. For example, keyword "K" with only DepartmentId 5
    /// gives "Keyword: K" followed by the department id text and 5.
    /// </summary>
    public override string ToString()
    {
        var s = new StringBuilder();
        s.Append("Keyword: " + Keyword);
        if (WinscribeUserId.HasValue)
        {
            s.Append($", Winscribe User Id: {WinscribeUserId}");
        }

        if (DepartmentId.HasValue)
        {
            s.Append($", Winscribe Department Id: {DepartmentId}");
        }

        if (JobTypeId.HasValue)
        {
            s.Append($", Winscribe Job Type Id: {JobTypeId}");
        }

        return s.ToString();
    }
}
