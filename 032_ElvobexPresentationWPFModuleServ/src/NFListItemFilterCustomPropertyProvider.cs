/*
 * Restores persisted grid filter settings as LINQ expressions over NFListItem for a Telerik
 * persistence pass. RestoreValue handles only the "FilterDescriptors" property: for each title,
 * remarks or referencedon column setting it ORs the selected distinct values with one or two
 * operator filters built by GetExpressionForFilter. It then ANDs each column's result into the
 * expression held by the context object. ProvideValue and InitializeValue return null, so this
 * provider hands no values of its own to the persistence framework.
 */
using LinqKit;
using Elvobex.Common;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Telerik.Windows.Data;
using Telerik.Windows.Persistence.Services;

namespace Elvobex.Presentation.WPF.Module.Services
{
  //Custom Property Provider for Programatic Filtering
  public class NFListItemFilterCustomPropertyProvider : ICustomPropertyProvider
  {
    /// <summary>
    /// Keys are the short column names that GetExpressionForFilter switches on; values are matched
    /// case-insensitively against ColumnUniqueName in RestoreValue, so a setting for "node.title"
    /// still selects the title branch.
    /// </summary>
    private Dictionary<string, string> ColumnNameMap = new Dictionary<string, string>
            {
                { "title", "Node.Title" },
                { "remarks", "Node.Remarks" },
                { "referencedon", "Node.ReferencedOn" }
            };

    /// <summary>
    /// The lambdas capture the proxy itself, so Value and IsCaseSensitive are read each time the
    /// predicate runs, not when it is built. Only referencedon date values are parsed up front. Any
    /// operator and column pair without a case falls through to the final line.
    /// </summary>
    Expression<Func<NFListItem, bool>> GetExpressionForFilter(string UniqueName, NFFilterDescriptorProxy FilterDescriptorProxy)
    {
      if (FilterDescriptorProxy != null)
      {
        switch (FilterDescriptorProxy.Operator)
        {
          case FilterOperator.Contains:
            switch (UniqueName)
            {
              case "title":
                // Case sensitivity picks CurrentCulture or CurrentCultureIgnoreCase; with
                // IsCaseSensitive false, title "Weekly Report" and value "report" give IndexOf 7,
                // so the row matches.
                return Li => Li.Title.IndexOf(FilterDescriptorProxy.Value.ToString(), FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0;
              case "remarks":
                return Li => Li.Remarks.IndexOf(FilterDescriptorProxy.Value.ToString(), FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0;
            }
            break;
          case FilterOperator.DoesNotContain:
            switch (UniqueName)
            {
              case "title":
                return Li => Li.Title.IndexOf(FilterDescriptorProxy.Value.ToString(), FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) < 0;
              case "remarks":
                return Li => Li.Remarks.IndexOf(FilterDescriptorProxy.Value.ToString(), FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) < 0;
            }
            break;
          case FilterOperator.EndsWith:
            switch (UniqueName)
            {
              case "title":
                // The bool argument is ignoreCase, hence the negation, and a null culture makes
                // the comparison use the current culture.
                return Li => Li.Title.EndsWith(FilterDescriptorProxy.Value.ToString(), !FilterDescriptorProxy.IsCaseSensitive, null);
              case "remarks":
                return Li => Li.Remarks.EndsWith(FilterDescriptorProxy.Value.ToString(), !FilterDescriptorProxy.IsCaseSensitive, null);
            }
            break;
          case FilterOperator.IsContainedIn:
            switch (UniqueName)
            {
              case "title":
                // The roles are reversed here: the item's text is searched for inside the filter
                // value, so value "Annual report" contains title "report" and matches.
                return Li => FilterDescriptorProxy.Value.ToString().IndexOf(Li.Title, FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0;
              case "remarks":
                return Li => FilterDescriptorProxy.Value.ToString().IndexOf(Li.Remarks, FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) >= 0;
            }
            break;
          case FilterOperator.IsEmpty:
            switch (UniqueName)
            {
              case "referencedon":
                // For referencedon, IsEmpty and IsNull build the same test, so a row without a
                // date satisfies both.
                return Li => !Li.ReferencedOn.HasValue || Li.ReferencedOn.Value == null;
              case "title":
                // IsEmpty accepts both null and "", while IsNull below accepts only null.
                return Li => string.IsNullOrEmpty(Li.Title);
              case "remarks":
                return Li => string.IsNullOrEmpty(Li.Remarks);
            }
            break;
          case FilterOperator.IsEqualTo:
            switch (UniqueName)
            {
              case "title":
                // This comparison is culture-invariant and case-sensitive whatever IsCaseSensitive
                // says, so "Report" does not equal "report".
                return Li => Li.Title.Equals(FilterDescriptorProxy.Value.ToString(), StringComparison.InvariantCulture);
              case "remarks":
                return Li => Li.Remarks.Equals(FilterDescriptorProxy.Value.ToString(), StringComparison.InvariantCulture);
              case "referencedon":
                // Parsing runs once while the filter is built, using the current culture, so an
                // unparseable value throws here rather than during filtering. Only year, month and
                // day are compared, so an item at 09:30 matches a filter value taken at 15:00 on
                // the same day.
                DateTime DateTimeValue = DateTime.Parse(FilterDescriptorProxy.Value.ToString()).Date;
                return Li => Li.ReferencedOn.HasValue &&
                             Li.ReferencedOn.Value.Year == DateTimeValue.Year &&
                             Li.ReferencedOn.Value.Month == DateTimeValue.Month &&
                             Li.ReferencedOn.Value.Day == DateTimeValue.Day;
            }
            break;
          case FilterOperator.IsGreaterThan:
            switch (UniqueName)
            {
              case "title":
                // string.Compare is culture-sensitive and case-sensitive, and a null title sorts
                // before every string, so title "beta" passes against value "alpha", while a null
                // title never passes this test.
                return Li => string.Compare(Li.Title, FilterDescriptorProxy.Value.ToString()) > 0;
              case "remarks":
                return Li => string.Compare(Li.Remarks, FilterDescriptorProxy.Value.ToString()) > 0;
              case "referencedon":
                DateTime DateTimeValue = DateTime.Parse(FilterDescriptorProxy.Value.ToString()).Date;
                // As with every range operator on referencedon, a row without a date passes. Here
                // both sides are cut to the day, so a later time on the filter day does not count
                // as greater.
                return Li => !Li.ReferencedOn.HasValue || Li.ReferencedOn.Value.Date > DateTimeValue;
            }
            break;
          case FilterOperator.IsGreaterThanOrEqualTo:
            switch (UniqueName)
            {
              case "title":
                return Li => string.Compare(Li.Title, FilterDescriptorProxy.Value.ToString()) >= 0;
              case "remarks":
                return Li => string.Compare(Li.Remarks, FilterDescriptorProxy.Value.ToString()) >= 0;
              case "referencedon":
                DateTime DateTimeValue = DateTime.Parse(FilterDescriptorProxy.Value.ToString()).Date;
                // Unlike IsGreaterThan, the item's full timestamp is compared with the parsed
                // midnight, so an item at 10:00 on the filter day passes this test.
                return Li => !Li.ReferencedOn.HasValue || Li.ReferencedOn.Value >= DateTimeValue;
            }
            break;
          case FilterOperator.IsLessThan:
            switch (UniqueName)
            {
              case "title":
                return Li => string.Compare(Li.Title, FilterDescriptorProxy.Value.ToString()) < 0;
              case "remarks":
                return Li => string.Compare(Li.Remarks, FilterDescriptorProxy.Value.ToString()) < 0;
              case "referencedon":
                DateTime DateTimeValue = DateTime.Parse(FilterDescriptorProxy.Value.ToString()).Date;
                // An item at 10:00 on the filter day fails here, because the full timestamp is
                // compared with midnight and 10:00 is not earlier.
                return Li => !Li.ReferencedOn.HasValue || Li.ReferencedOn.Value < DateTimeValue;
            }
            break;

          case FilterOperator.IsLessThanOrEqualTo:
            switch (UniqueName)
            {
              case "title":
                return Li => string.Compare(Li.Title, FilterDescriptorProxy.Value.ToString()) <= 0;
              case "remarks":
                return Li => string.Compare(Li.Remarks, FilterDescriptorProxy.Value.ToString()) <= 0;
              case "referencedon":
                DateTime DateTimeValue = DateTime.Parse(FilterDescriptorProxy.Value.ToString()).Date;
                // Both sides are cut to the day, so any time on the filter day passes.
                return Li => !Li.ReferencedOn.HasValue || Li.ReferencedOn.Value.Date <= DateTimeValue;
            }
            break;

          case FilterOperator.IsNotContainedIn:
            switch (UniqueName)
            {
              case "title":
                // The roles are reversed as in IsContainedIn: a row passes when its text does not
                // occur in the filter value.
                return Li => FilterDescriptorProxy.Value.ToString().IndexOf(Li.Title, FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) < 0;
              case "remarks":
                return Li => FilterDescriptorProxy.Value.ToString().IndexOf(Li.Remarks, FilterDescriptorProxy.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase) < 0;
            }
            break;
          case FilterOperator.IsNotEmpty:
            switch (UniqueName)
            {
              case "referencedon":
                // For referencedon, IsNotEmpty and IsNotNull build the same test, and only rows
                // that carry a date pass.
                return Li => Li.ReferencedOn.HasValue && Li.ReferencedOn.Value != null;
              case "title":
                return Li => !string.IsNullOrEmpty(Li.Title);
              case "remarks":
                return Li => !string.IsNullOrEmpty(Li.Remarks);
            }
            break;
          case FilterOperator.IsNotEqualTo:
            switch (UniqueName)
            {
              case "title":
                // This comparison is culture-invariant and case-sensitive, like IsEqualTo, so a
                // row differing only in case counts as not equal.
                return Li => !Li.Title.Equals(FilterDescriptorProxy.Value.ToString(), StringComparison.InvariantCulture);
              case "remarks":
                return Li => !Li.Remarks.Equals(FilterDescriptorProxy.Value.ToString(), StringComparison.InvariantCulture);
              case "referencedon":
                DateTime DateTimeValue = DateTime.Parse(FilterDescriptorProxy.Value.ToString()).Date;
                // Day-level inequality; rows without a date count as not equal.
                return Li => !Li.ReferencedOn.HasValue ||
                             Li.ReferencedOn.Value.Year != DateTimeValue.Year ||
                             Li.ReferencedOn.Value.Month != DateTimeValue.Month ||
                             Li.ReferencedOn.Value.Day != DateTimeValue.Day;
            }
            break;
          case FilterOperator.IsNotNull:
            switch (UniqueName)
            {
              case "referencedon":
                return Li => Li.ReferencedOn.HasValue && Li.ReferencedOn.Value != null;
              case "title":
                return Li => Li.Title != null;
              case "remarks":
                return Li => Li.Remarks != null;
            }
            break;
          case FilterOperator.IsNull:
            switch (UniqueName)
            {
              case "referencedon":
                return Li => !Li.ReferencedOn.HasValue || Li.ReferencedOn.Value == null;
              case "title":
                return Li => Li.Title == null;
              case "remarks":
                return Li => Li.Remarks == null;
            }
            break;
          case FilterOperator.StartsWith:
            switch (UniqueName)
            {
              case "title":
                // The same argument pattern as EndsWith: negated sensitivity as ignoreCase, and a
                // null culture means the current culture.
                return Li => Li.Title.StartsWith(FilterDescriptorProxy.Value.ToString(), !FilterDescriptorProxy.IsCaseSensitive, null);
              case "remarks":
                return Li => Li.Remarks.StartsWith(FilterDescriptorProxy.Value.ToString(), !FilterDescriptorProxy.IsCaseSensitive, null);
            }
            break;
        }
      }
      // The fallback also covers a null proxy. In RestoreValue it is ORed into a column, so an
      // unsupported pair such as Contains on referencedon lets every row of that column through.
      return PredicateBuilder.True<NFListItem>();
    }

    /// <summary>
    /// Both properties are declared, but RestoreValue reacts only to "FilterDescriptors"; restoring
    /// "SortDescriptors" changes nothing.
    /// </summary>
    public CustomPropertyInfo[] GetCustomProperties()
    {
      return new CustomPropertyInfo[]
        {
          new CustomPropertyInfo("SortDescriptors", typeof(List<NFSortDescriptorProxy>)),
          new CustomPropertyInfo("FilterDescriptors", typeof(List<NFFilterSetting>))
        };
    }

    public void InitializeObject(object Context)
    {
      //Gracefully do nothing
    }

    public object InitializeValue(CustomPropertyInfo PropertyInfo, object Context)
    {
      return null;
    }

    public object ProvideValue(CustomPropertyInfo PropertyInfo, object Context)
    {
      return null;
    }

    /// <summary>
    /// Context is expected to be an NFListItemExpressionContainer with a non-null Expression
    /// whenever a known column has a setting. Otherwise the final And calls dereference null.
    /// </summary>
    public void RestoreValue(CustomPropertyInfo PropertyInfo, object Context, object Value)
    {
      NFListItemExpressionContainer ExpressionContainer = Context as NFListItemExpressionContainer;
      if (PropertyInfo.Name == "FilterDescriptors")
      {
        List<NFFilterSetting> FilterSettings = Value as List<NFFilterSetting>;
        if (FilterSettings != null)
        {
          // A null accumulator means no setting named that column, so that column adds no
          // condition to the container.
          Expression<Func<NFListItem, bool>> GenericFilterExpression_Title = null;
          Expression<Func<NFListItem, bool>> GenericFilterExpression_Remarks = null;
          Expression<Func<NFListItem, bool>> GenericFilterExpression_ReferencedOn = null;

          // Each matching setting resets its column's accumulator, so when one column appears
          // twice only the later setting takes effect.
          foreach (NFFilterSetting FilterSetting in FilterSettings)
          {
            if (FilterSetting.ColumnUniqueName.Equals(ColumnNameMap["title"], StringComparison.InvariantCultureIgnoreCase))
            {
              // Starting from False makes the column an OR of its parts; with no distinct values
              // and no Filter1 it stays False and the column rejects every row.
              GenericFilterExpression_Title = PredicateBuilder.False<NFListItem>();

              // SelectedDistinctValues must actually be a List<object>, or the cast throws. Each
              // value is compared case-sensitively in the current culture, so selecting "A" and
              // "B" plus Filter1 Contains "x" gives Title == "A" OR Title == "B" OR Title contains
              // "x".
              foreach (object Value1 in (List<object>)FilterSetting.SelectedDistinctValues)
                GenericFilterExpression_Title = GenericFilterExpression_Title.Or(Li => Li.Title.Equals(Value1.ToString(), StringComparison.CurrentCulture));

              if (FilterSetting.Filter1 != null)
              {
                Expression<Func<NFListItem, bool>> FilterExpression1 = GetExpressionForFilter("title", FilterSetting.Filter1);

                if (FilterSetting.Filter2 != null)
                {
                  Expression<Func<NFListItem, bool>> FilterExpression2 = GetExpressionForFilter("title", FilterSetting.Filter2);

                  // The two operator filters are first combined with each other and only then ORed
                  // with the distinct values, so with And both must hold unless a distinct value
                  // already matched.
                  switch (FilterSetting.FieldFilterLogicalOperator)
                  {
                    case FilterCompositionLogicalOperator.And:
                      GenericFilterExpression_Title = GenericFilterExpression_Title.Or(FilterExpression1.And(FilterExpression2));
                      break;
                    case FilterCompositionLogicalOperator.Or:
                      GenericFilterExpression_Title = GenericFilterExpression_Title.Or(FilterExpression1.Or(FilterExpression2));
                      break;
                  }
                }
                else
                  GenericFilterExpression_Title = GenericFilterExpression_Title.Or(FilterExpression1);
              }
            }
            else if(FilterSetting.ColumnUniqueName.Equals(ColumnNameMap["remarks"], StringComparison.InvariantCultureIgnoreCase))
            {
              GenericFilterExpression_Remarks = PredicateBuilder.False<NFListItem>();

              foreach (object Value1 in (List<object>)FilterSetting.SelectedDistinctValues)
                GenericFilterExpression_Remarks = GenericFilterExpression_Remarks.Or(Li => Li.Remarks.Equals(Value1.ToString(), StringComparison.CurrentCulture));

              if (FilterSetting.Filter1 != null)
              {
                Expression<Func<NFListItem, bool>> FilterExpression1 = GetExpressionForFilter("remarks", FilterSetting.Filter1);

                if (FilterSetting.Filter2 != null)
                {
                  Expression<Func<NFListItem, bool>> FilterExpression2 = GetExpressionForFilter("remarks", FilterSetting.Filter2);

                  switch (FilterSetting.FieldFilterLogicalOperator)
                  {
                    case FilterCompositionLogicalOperator.And:
                      GenericFilterExpression_Remarks = GenericFilterExpression_Remarks.Or(FilterExpression1.And(FilterExpression2));
                      break;
                    case FilterCompositionLogicalOperator.Or:
                      GenericFilterExpression_Remarks = GenericFilterExpression_Remarks.Or(FilterExpression1.Or(FilterExpression2));
                      break;
                  }
                }
                else
                  GenericFilterExpression_Remarks = GenericFilterExpression_Remarks.Or(FilterExpression1);
              }
            }
            else if(FilterSetting.ColumnUniqueName.Equals(ColumnNameMap["referencedon"], StringComparison.InvariantCultureIgnoreCase))
            {
              GenericFilterExpression_ReferencedOn = PredicateBuilder.False<NFListItem>();

              // A null entry in the distinct values selects rows that have no date.
              foreach (object Value1 in (List<object>)FilterSetting.SelectedDistinctValues)
                if (Value1 == null)
                  GenericFilterExpression_ReferencedOn = GenericFilterExpression_ReferencedOn.Or(Li => !Li.ReferencedOn.HasValue);
                else
                {
                  // Each selected value is parsed once in the current culture, and its time is
                  // dropped, so the match below is per calendar day.
                  DateTime DateTimeValue = DateTime.Parse(Value1.ToString()).Date;

                  GenericFilterExpression_ReferencedOn = GenericFilterExpression_ReferencedOn.Or(Li => Li.ReferencedOn.HasValue &&
                                                                                                       Li.ReferencedOn.Value.Year == DateTimeValue.Year &&
                                                                                                       Li.ReferencedOn.Value.Month == DateTimeValue.Month &&
                                                                                                       Li.ReferencedOn.Value.Day == DateTimeValue.Day);
                }

              if (FilterSetting.Filter1 != null)
              {
                Expression<Func<NFListItem, bool>> FilterExpression1 = GetExpressionForFilter("referencedon", FilterSetting.Filter1);

                if (FilterSetting.Filter2 != null)
                {
                  Expression<Func<NFListItem, bool>> FilterExpression2 = GetExpressionForFilter("referencedon", FilterSetting.Filter2);

                  switch (FilterSetting.FieldFilterLogicalOperator)
                  {
                    case FilterCompositionLogicalOperator.And:
                      GenericFilterExpression_ReferencedOn = GenericFilterExpression_ReferencedOn.Or(FilterExpression1.And(FilterExpression2));
                      break;
                    case FilterCompositionLogicalOperator.Or:
                      GenericFilterExpression_ReferencedOn = GenericFilterExpression_ReferencedOn.Or(FilterExpression1.Or(FilterExpression2));
                      break;
                  }
                }
                else
                  GenericFilterExpression_ReferencedOn = GenericFilterExpression_ReferencedOn.Or(FilterExpression1);
              }
            }
          }

          // Columns combine with AND on top of whatever the container already holds. A row must
          // satisfy its title, remarks and referencedon conditions together, while each column's
          // own parts were ORed.
          if (GenericFilterExpression_Title != null)
            ExpressionContainer.Expression = ExpressionContainer.Expression.And(GenericFilterExpression_Title);

          if (GenericFilterExpression_Remarks != null)
            ExpressionContainer.Expression = ExpressionContainer.Expression.And(GenericFilterExpression_Remarks);

          if (GenericFilterExpression_ReferencedOn != null)
            ExpressionContainer.Expression = ExpressionContainer.Expression.And(GenericFilterExpression_ReferencedOn);
        }
      }
    }
  }
}
