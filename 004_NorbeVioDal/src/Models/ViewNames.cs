namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Database views read by name only; these classes give their names to nameof().
    /// </summary>
    internal class AnsatteView { }
    internal class CategoryDiscrepancyView { }
    internal class CategoryOrderExtra1View { }
    internal class CategoryOrderExtra2View { }
    internal class CategoryOrderView { }
    internal class CategoryReasonsToRejectQuotesView { }
    internal class CategoryReasonsToRejectView { }
    internal class CategoryReplacementCauseView { }
    internal class ChecklistIndicatorsView { }
    internal class OrderChecklistListView { }
    internal class OrderContactsView { }

    /// <summary>
    /// A row of RettigheterView.
    /// </summary>
    internal class Rettighet
    {
        public bool EndreAlleSjekklister { get; set; }
    }
}
